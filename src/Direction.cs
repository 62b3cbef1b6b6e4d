/*
 * Names the three axes X, Y and Z as choices.
 */
using UnityEngine;

public enum Direction
{
	X,
	Y,
	Z
}
