/*
 * Window kinds: Scene, Root, Inner and Pause, Scene default.
 */
using UnityEngine;

public enum TypeWindow
{
	Scene,
	Root,
	Inner,
	Pause
}
