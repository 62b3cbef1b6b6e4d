/*
 * Serializable Inspector settings for one world. They cover a part count range, day and night fog
 * colors and distances, and storm options. They also hold prefabs for the start, middle and end
 * parts, plus obstacles.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldType
{
    public string Name;
    public CreateCountPart Range;
    /// <summary>
    /// Hidden from the Inspector, and it starts at -1 rather than 0.
    /// </summary>
    [HideInInspector]
    public int currentRange = -1;

    [HideInInspector]
    public int createpart;

    public Color DayFog;
    public Color NightFog;
    public float StartFog;
    public float EndFog;

    public GameObject DustStorm;
    public bool Storm;
    public float delayStartStorm = 1;

    public GameObject StartPrefab;
    public GameObject[] GeneratePrefabs;
    public GameObject EndPrefab;     

    public GameObject[] Obstacles;
    public float ChanceAtmosphericObstacle = 20;
    public GameObject AtmosphericObstacle;
}
[Serializable]
public class CreateCountPart
{
    public int From;
    public int To;
}
