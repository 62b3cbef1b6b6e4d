/*
 * Three comparison outcomes: equal, less than, or greater than.
 */
using UnityEngine;

public enum CheckState
{
	Equal,
	Less,
	Greater
}
