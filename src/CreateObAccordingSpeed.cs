/*
 * Inspector data pairing a speed with distances, including a coin range.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateObAccordingSpeed
{
    public float Speed;
    public float Distance;
    
	public MinMax DistanceCoin;
}
