/*
 * Two fade directions, fading in or fading out, nothing else.
 */
using UnityEngine;

public enum FadeType
{
	FadeIn,
	FadeOut
}
