/*
 * Three placement options: Middle, Bottom and Bottom02, Middle default.
 */
using UnityEngine;

public enum Position
{
    Middle,
    Bottom,
    Bottom02
}
