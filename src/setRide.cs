using UnityEngine;

/// <summary>
/// On the bonus-ride prefab: which ride the player gets on picking it up (read by PlayerMovment).
/// </summary>
public class setRide : MonoBehaviour
{
    public int IndexOfRide;
}
