/*
 * Serializable settings record for one map entry, shown and edited as a nested object in the
 * Inspector; it holds data only and has no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


[Serializable]
public class MapNode
{
    public string Scene;
    public Toggle MissionObject;
    public List<AudioClip> Music;
    public SealedFloat Lock;
    public bool Select;
    public GameType GT;
    public SealedFloat CoinCount;
    public SealedFloat CoinChance;
    /// <summary>
    /// The Tooltip marks TotalTime as measured in seconds.
    /// </summary>
    [Tooltip("Second")]
    public SealedFloat TotalTime;
    public SealedFloat Distance;
    public SealedFloat KeyCount;
    public GameObject ItemPrefab;
    public Sprite ItemIcon;
    public List<WorldType> Worlds;
    public float GameSpeed;
    public SealedFloat Award;
    public SealedFloat AwardRetry;
    public DayNightStatus DayTime;
    public float InitMeterToDayNight;
    public float MeterToDayNight;
    public List<BossGenerate> Bosses;
}
