/*
 * Holds a shared GameSpeed setting, default 30, and a static Instance field.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;

    public float GameSpeed=30;
}
