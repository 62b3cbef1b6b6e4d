/*
 * Keeps lifetime player totals and saves them in PlayerPrefs as one encrypted string under an
 * encrypted key. ToString joins every public property value with ';', and SetProp parses the parts
 * back into the properties by position. Both therefore depend on GetProperties listing the
 * properties in the same order. Name is a field, so it is not part of the string.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

public class History
{
    public int BestScore { get; set; }
    public int TotalMeter { get; set; }
    public int TotalCoin { get; set; }
    public int TotalGem { get; set; }
    public int BestMeter { get; set; }
    public bool SaveInServer { get; set; }
    public string Name = "History";

    public void Reload()
    {
        string PrefsData = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        if (PrefsData == string.Empty)
        {
            // On first run the current values are saved. The next read uses the plain Name key,
            // whose default here is the encrypted current state, so SetProp receives the values
            // already in memory.
            Save();
            PrefsData = Encryptor.Decrypt(PlayerPrefs.GetString(Name, Encryptor.Encrypt(this.ToString())));
        }
        else
        {
            PrefsData = Encryptor.Decrypt(PrefsData);
        }
        SetProp(PrefsData);
    }
    public void Save()
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(this.ToString()));
        PlayerPrefs.Save();
    }
    public string GetSaveString()
    {
        return this.ToString();
    }
    void SetProp(string ToCreate)
    {
        // With all six properties at their defaults the string is "0;0;0;0;0;False;", so the split
        // gives a trailing empty part that the loop never reaches.
        string[] PartsData = ToCreate.Split(';');
        PropertyInfo[] propertyInfos = GetType().GetProperties();

        // Index i pairs part i with property i. A string with fewer parts than properties throws
        // on indexing, and a malformed value throws in Parse.
        for (int i = 0; i < propertyInfos.Length; i++)
        {
            switch (propertyInfos[i].PropertyType.FullName)
            {
                case "System.Boolean":
                    propertyInfos[i].SetValue(this, bool.Parse(PartsData[i]), null);
                    break;
                case "System.Byte":
                    propertyInfos[i].SetValue(this, byte.Parse(PartsData[i]), null);
                    break;
                case "System.Char":
                    propertyInfos[i].SetValue(this, char.Parse(PartsData[i]), null);
                    break;
                case "System.DateTime":
                    propertyInfos[i].SetValue(this, DateTime.Parse(PartsData[i]), null);
                    break;
                case "System.Decimal":
                    propertyInfos[i].SetValue(this, decimal.Parse(PartsData[i]), null);
                    break;
                case "System.Double":
                    propertyInfos[i].SetValue(this, double.Parse(PartsData[i]), null);
                    break;
                case "System.Int32":
                    propertyInfos[i].SetValue(this, int.Parse(PartsData[i]), null);
                    break;
                case "System.Single":
                    propertyInfos[i].SetValue(this, float.Parse(PartsData[i]), null);
                    break;
                case "System.String":
                    propertyInfos[i].SetValue(this, PartsData[i].ToString(), null);
                    break;
                default:
                    break;
            }
        }
    }

    public override string ToString()
    {
        string Source = string.Empty;
        PropertyInfo[] propertyInfos = GetType().GetProperties();
        foreach (var item in propertyInfos)
        {
            Source += item.GetValue(this, null).ToString() + ";";
        }
        return Source;
    }
}
