/*
 * Picks one random splash texture and puts it on every listed RawImage, so they all show the same
 * picture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeRandomSplash : MonoBehaviour
{
    public List<Texture2D> Splashes;
    public  List<RawImage> ImagesObjects;
    public void SetSplash()
    {
        int index = Random.Range(0, Splashes.Count);
        foreach (RawImage r in ImagesObjects)
        {
            r.texture = Splashes[index];
        }
    }

}
