/*
 * Plays the Dialogs clips in random order on the object's first AudioSource, each clip once before
 * any repeats, with a pause before each new line. Update schedules PlayDialog once the source
 * falls silent, using select so only one call is pending, and ramps volume while a fade runs.
 * Fading to zero stops playback and cancels the pending line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerDialogShotor : MonoBehaviour
{
    public AudioClip[] Dialogs;

    private AudioSource dialog;

    public bool StopDialog;

    private bool select;
    private bool fade;

    private List<int> indexOfDialog = new List<int>();

    private bool active = true;

    public bool Active 
    { 
        get  { return active; } 
        set { active = value; } 
    }

    private float speed=0.1f;

    public void FadeIn(float Speed)
    {
        Active = true;
        // A line still pending from Update would replace the one started here.
        CancelInvoke("PlayDialog");
        PlayDialog();
        // Speed is seconds for a full volume ramp: 2 gives 0.5 volume per second.
        speed = 1f / Speed;
        fade = true;
        if (!dialog.isPlaying && !StopDialog)
        {
            dialog.Play();
        }
    }

    public void FadeOut(float Speed)
    {
        speed = -1f / Speed;
        fade = true;
    }

    // Use this for initialization
    void Start()
    {

        dialog = GetComponents<AudioSource>()[0];
    }

    // Update is called once per frame

    void Update()
    {
        if (fade)
        {
            dialog.volume += speed * Time.deltaTime;

            if (dialog.volume >= 1f)
            {
                fade = false;
            }
            else
                if (dialog.volume <= 0f)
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

        if (Dialogs.Length > 0 && !StopDialog && !dialog.isPlaying && Active)
        {
            select = true;
            // The integer overload excludes its upper bound, so the pause is always 2 seconds.
            Invoke("PlayDialog", UnityEngine.Random.Range(2, 3));
        }
    }

    void PlayDialog()
    {
        // Refills the pool of unplayed indices when it is empty; each pick is removed, so every
        // clip plays once per round.
        if (indexOfDialog.Count == 0)
        {
            for (int i = 0; i < Dialogs.Length; i++)
            {
                indexOfDialog.Add(i);
            }
        }

        if (indexOfDialog.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, indexOfDialog.Count);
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
