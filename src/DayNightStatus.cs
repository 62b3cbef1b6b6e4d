/*
 * Two values that mark whether it is day or night.
 */
using UnityEngine;

public enum DayNightStatus
{
    Day,
    Night
}
