/*
 * Parameter value types Float, Bool and Int, Float first.
 */
using UnityEngine;

public enum TypeParameters
{
	Float,
	Bool,
	Int
}
