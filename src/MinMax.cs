/*
 * Serializable pair of float bounds, shown as one nested field.
 */
using System;

using UnityEngine;

[Serializable]
public class MinMax
{
    public float Minimum;
    public float Maximum;
}
