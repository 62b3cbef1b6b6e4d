/*
 * Vertical placement: bottom, which is the zero default, or top.
 */
using UnityEngine;

public enum VPosition
{
	bottom,
	top
}
