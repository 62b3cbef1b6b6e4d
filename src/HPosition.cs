/*
 * Horizontal placement choices: left, center or right, left first.
 */
using UnityEngine;

public enum HPosition
{
	left,
	center,
	right
}
