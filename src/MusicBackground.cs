/*
 * Keeps one background music source alive across scene loads and fades its volume in or out at
 * 1/Speed per second, stopping playback at zero.
 */
using UnityEngine;

public class MusicBackground : MonoBehaviour
{
    public static MusicBackground instance;
    public AudioSource music;
    bool fade;
    float speed = 0.1f;
    // Use this for initialization
    void Start()
    {
        // Later copies return here without setting music, so only the first is kept across scene
        // loads.
        if (instance != null)
            return;
        music = GetComponent<AudioSource>();
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void FadeIn(float Speed)
    {
        // Example: Speed 2 gives 0.5 volume per second, so a fade from silence to full takes 2
        // seconds.
        speed = 1 / Speed;
        fade = true;
        if (!music.isPlaying)
            music.Play();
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
            }
        }
    }
}
