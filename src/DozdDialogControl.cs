/*
 * Plays randomly chosen voice clips from five clip lists through one AudioSource, and fades that
 * source's volume in or out over frames. Other code reaches it through the static Instance, which
 * is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class DozdDialogControl : MonoBehaviour
{
    public static DozdDialogControl Instance;
    public AudioSource dialog;
    public List<AudioClip> Amadan;
    public List<AudioClip> Partab;
    public List<AudioClip> PartabItem;
    public List<AudioClip> Raftan;
    public List<AudioClip> DeadPlayer;

    float startDelayAmadan;

    bool fade = false;
    float speed = 0.1f;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        dialog = GetComponent<AudioSource>();
    }

    public void PlayAmadan()
    {
        // Only the Amadan clips wait for a clip that is already playing; the other Play methods
        // cut it off.
        if (dialog.isPlaying)
            return;
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count-1; an
        // empty list makes the indexing throw.
        dialog.clip = Amadan[UnityEngine.Random.Range(0, Amadan.Count)];
        dialog.Play();
    }
    public void PlayPartab()
    {
        dialog.clip = Partab[UnityEngine.Random.Range(0, Partab.Count)];
        dialog.Play();
    }
    public void PlayRaftan()
    {
        dialog.clip = Raftan[UnityEngine.Random.Range(0, Raftan.Count)];
        dialog.Play();
    }
    public void PlayPartabItem()
    {
        dialog.clip = PartabItem[UnityEngine.Random.Range(0, PartabItem.Count)];
        dialog.Play();
    }
    public void PlayDeadPlayer()
    {
        dialog.clip = DeadPlayer[UnityEngine.Random.Range(0, DeadPlayer.Count)];
        dialog.Play();
    }

    public void PlayAmadan(float delay)
    {
        // Invoke finds the method by its string name, so renaming playAmadan breaks the delayed
        // call.
        Invoke("playAmadan", delay);
    }

    void playAmadan()
    {
        if (dialog.isPlaying)
            return;
        dialog.clip = Amadan[UnityEngine.Random.Range(0, Amadan.Count)];
        dialog.Play();
    }

    public void FadeIn(float Speed)
    {
        // Speed is the fade time in seconds between volume 0 and 1: FadeIn(2) adds 0.5 volume per
        // second.
        speed = 1 / Speed;
        fade = true;
        if (!dialog.isPlaying)
            dialog.Play();
    }
    public void FadeOut(float Speed)
    {
        speed = -1 / Speed;
        fade = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (fade)
        {
            dialog.volume += speed * Time.deltaTime;
            if (dialog.volume >= 1)
            {
                fade = false;
            }
            else if (dialog.volume <= 0)
            {
                fade = false;
                // Stopping here lets a later FadeIn call Play again.
                dialog.Stop();
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
