/*
 * Plays MusicClips in order, starting the next clip when one ends and wrapping to the first after
 * the last. It fades the volume in or out at 1/Speed per second. A fade-out to zero stops playback
 * and sets stop, which keeps Update from starting another clip until FadeIn runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MusicControl : MonoBehaviour
{
    public AudioSource music;
    public List<AudioClip> MusicClips;
    public int Selected;
    bool stop;
    bool fade;
    float speed = 0.1f;
    void Start()
    {
        music = GetComponent<AudioSource>();
        Selected = -1;
    }
    public void FadeIn(float Speed)
    {
        // FadeIn always moves on to the next clip, even when music is already playing.
        MusicSelect();
        speed = 1 / Speed;
        fade = true;
        if (!music.isPlaying)
        {
            music.Play();
            stop = false;
        }
    }
    public void FadeOut(float Speed)
    {
        speed = -1 / Speed;
        fade = true;
    }
    void Update()
    {
        if (fade)
        {
            music.volume += speed * Time.deltaTime;
            if (music.volume >= 1)
                fade = false;
            else if (music.volume <= 0)
            {
                fade = false;
                music.Stop();
                stop = true;
            }
        }

        // Playback that ends without a fade-out counts as a finished clip, so the next one starts
        // on the following frame.
        if (!stop)
        {
            if (!music.isPlaying)
            {
                MusicSelect();
                music.Play();
            }
        }
    }
    /// <summary>
    /// Selected starts at -1, so the first call picks clip 0; with an empty list the index is out
    /// of range.
    /// </summary>
    void MusicSelect()
    {
        Selected++;
        if (Selected < MusicClips.Count)
        {
            music.clip = MusicClips[Selected];
        }
        else
        {
            Selected = 0;
            music.clip = MusicClips[Selected];
        }
    }
}
