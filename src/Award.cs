/*
 * Holds one award record in four properties and keeps it in PlayerPrefs. Save joins every property
 * value with semicolons, encrypts the result and stores it under the encrypted Name key. Relaod
 * reads it back, splits it and parses each piece by the type of the property at the same position.
 * ToString and Relaod both walk GetType().GetProperties(), so piece i lands in property i. Name is
 * a field, so it serves as the storage key and is never part of the data.
 */
using System;
using System.Reflection;
using UnityEngine;

public class Award
{
    public string Name = "AWRunner";

    public Award()
    {
        ID = 0;
        Amount = 0;
        Consume = false;
        // Desc starts empty rather than null because ToString calls ToString on every property
        // value.
        Desc = string.Empty;
    }

    public int ID { get; set; }

    public int Amount { get; set; }

    public bool Consume { get; set; }

    public string Desc { get; set; }

    public override string ToString()
    {
        var result = string.Empty;

        foreach (var property in GetType().GetProperties())
        {
            result += property.GetValue(this, null).ToString() + ";";
        }

        return result;
    }

    public void Save()
    {
        PlayerPrefs.SetString(Name.Encrypt(), ToString().Encrypt());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key returns early and keeps the current values; a stored value such as
    /// "3;50;True;x;" splits into five pieces, and the trailing empty one is never read because the
    /// loop runs over the properties.
    /// </summary>
    public void Relaod()
    {
        var data = PlayerPrefs.GetString(Name.Encrypt(), string.Empty);
        if (data == string.Empty) return;
        data = data.Decrypt();

        var values = data.Split(';');

        var properties = GetType().GetProperties();

        for (int i = 0; i < properties.Length; i++)
        {
            switch (properties[i].PropertyType.FullName)
            {
                case "System.Boolean":
                    properties[i].SetValue(this, bool.Parse(values[i]), null);
                    break;

                case "System.Byte":
                    properties[i].SetValue(this, byte.Parse(values[i]), null);
                    break;

                case "System.Char":
                    properties[i].SetValue(this, char.Parse(values[i]), null);
                    break;

                case "System.DateTime":
                    properties[i].SetValue(this, DateTime.Parse(values[i]), null);
                    break;

                case "System.Decimal":
                    properties[i].SetValue(this, decimal.Parse(values[i]), null);
                    break;

                case "System.Double":
                    properties[i].SetValue(this, double.Parse(values[i]), null);
                    break;

                case "System.Int32":
                    properties[i].SetValue(this, int.Parse(values[i]), null);
                    break;

                case "System.Single":
                    properties[i].SetValue(this, float.Parse(values[i]), null);
                    break;

                case "System.String":
                    properties[i].SetValue(this, values[i], null);
                    break;

                // Property types not listed here keep their current value.
                default:
                    break;
            }
        }
    }
}
