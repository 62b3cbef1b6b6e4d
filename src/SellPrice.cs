/*
 * Serializable pairing of a currency kind with an amount in it.
 */
using System;
using UnityEngine;

[Serializable]
public class SellPrice
{
    public Currency Type;
    public double Value;
}
