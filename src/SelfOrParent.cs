/*
 * Picks the object itself, its parent, its grandparent, or root.
 */
using UnityEngine;

public enum SelfOrParent
{
	Self,
	Parent,
	ParentOfParent,
	root
}
