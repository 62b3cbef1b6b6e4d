/*
 * Five ad zones that TapsellControl maps to zone id strings.
 */
using UnityEngine;

public enum ZoneTapsel
{
    Unlock_Device,
    When_Die,
    Get_Coin,
    Double_Coin,
    AddTime
}
