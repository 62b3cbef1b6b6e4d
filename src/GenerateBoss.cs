/*
 * Serializable data describing each boss by name, meter values, prefab and a list of meter ranges.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

[Serializable]
public class BossGenerate
{
    
    public string Name;
    public float Meter;
    public float MeterToDie;
    public GameObject Boss;

    public List<keyGen> Keys;
}
[Serializable]
public class keyGen
{
    public float FromMeter, ToMeter;
}
