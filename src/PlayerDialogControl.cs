/*
 * Plays randomly picked dialog clips on the object's second AudioSource, with volume fades. FadeIn
 * sets Active, starts a clip and lets Update ramp the volume up, while FadeOut ramps it down and
 * stops playback at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDialogControl : MonoBehaviour {

    public AudioClip[] Dialogs;
    AudioSource dialog;
    public bool StopDialog;
    bool select = false;
    bool active = false;
    bool fade = false;


    List<int> indexOfDialog = new List<int>();

    float speed = 0.1f;
    
	// Use this for initialization
	void Start () {
        // Index 1 needs at least two AudioSource components on this object.
        dialog = GetComponents<AudioSource>()[1];
	}
    public bool Active
    {
        set { active = value; }
        get { return active; }
    }
    public void FadeIn(float Speed)
    {
        Active = true;
        PlayDialog();
        // The rate is per second: Speed 2 gives 0.5, so the volume goes from 0 to 1 in two
        // seconds.
        speed = 1f / Speed;
        fade = true;
        if (!dialog.isPlaying && !StopDialog)
            dialog.Play();
    }
    public void FadeOut(float Speed)
    {
        speed =-1f / Speed;
        fade = true;

    }
    
	// Update is called once per frame
	void Update () {
        if (fade)
        {
            dialog.volume += speed * Time.deltaTime;
            if (dialog.volume >= 1)
                fade = false;
            else if (dialog.volume <= 0)
            {
                fade = false;
                dialog.Stop();
                CancelInvoke("PlayDialog");
            }
        }
        if (select || !Active)
        {
            return;
        }
	}
    void PlayDialog()
    {
        // Refills with every clip index once all have been used, so no clip repeats until each has
        // played; with no clips the list stays empty and nothing plays.
        if (indexOfDialog.Count == 0)
        {
            for (int i = 0; i < Dialogs.Length; i++)
            {
                indexOfDialog.Add(i);
            }
        }
        if (indexOfDialog.Count > 0)
        {
            int index = Random.Range(0, indexOfDialog.Count);
            if (!StopDialog)
            {
                dialog.clip = Dialogs[indexOfDialog[index]];
                dialog.Play();
            }
            indexOfDialog.RemoveAt(index);
        }
        select = false;

    }
   
}
