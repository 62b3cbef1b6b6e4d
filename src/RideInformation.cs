/*
 * Holds one ride's shop settings and persists its bought and used flags. ToString joins the values
 * of every public property with ";", and Save stores that text under an encrypted copy of Name.
 * Reload reads the text back, saving a default entry first if none exists, and SetProp parses each
 * piece into the property at the same position.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.Collections.Generic;
[System.Serializable]
public class RideInformation
{
    public string Name;
    public GameObject RidesShow;
    public string Description;
    public SellPrice Prices;
    public SealedFloat reusePrice;
    public float reuseTime;
    public int IndexCameraAnimation;

    public bool Buy { set; get; }
    public bool Use { set; get; }
    public string Desc { set; get; }
   
    

    public override string ToString()
    {

        string Data = "";
        // Desc mirrors Description so the text is part of the saved string.
        Desc = Description;
        PropertyInfo[] PI = this.GetType().GetProperties();
        foreach (PropertyInfo pi in PI)
        {
            // With properties in the order Buy, Use, Desc, values true, false and "Fast" give
            // "True;False;Fast;" with a trailing separator.
            Data += pi.GetValue(this, null).ToString() + ";";
        }   
        return Data;
    }
    private static Dictionary<string, int> bt;
   
   
    public void Reload()
    {
     
        // An empty result means nothing has been saved under this Name yet.
        string sData = PlayerPrefs.GetString(Encryptor.Encrypt(Name), "");
            if (sData == "")
            {
                Buy = false;
                Use = false;
                Save();
                sData = Encryptor.Decrypt(PlayerPrefs.GetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(this.ToString())));
             
            }
            else
            {
                sData = Encryptor.Decrypt(sData);
                
            }
            SetProp(sData);
    }
    public void Save()
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(ToString()));
        // Writes PlayerPrefs to disk right away instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }
    public string GetSaveString()
    {
        return ToString();
    }

    private void SetProp(String ToCreate)
    {
        // Pieces are matched to properties by position, so ToString and SetProp rely on the same
        // property order.
        string[] ReceiveStr = ToCreate.Split(';');
        PropertyInfo[] PI = this.GetType().GetProperties();
        for (int i = 0; i < PI.Length; i++)
        {
            // Only the listed value types are parsed; a string property such as Desc falls through
            // and keeps its current value.
            switch (PI[i].PropertyType.FullName)
            {
                case "System.Boolean":
                    PI[i].SetValue(this, Boolean.Parse(ReceiveStr[i]), null);
                    break;
                case "System.Byte":
                    PI[i].SetValue(this, Byte.Parse(ReceiveStr[i]), null);
                    break;
                case "System.Char":
                    PI[i].SetValue(this, Char.Parse(ReceiveStr[i]), null);
                    break;
                case "System.DateTime":
                    PI[i].SetValue(this, DateTime.Parse(ReceiveStr[i]), null);
                    break;
                case "System.Decimal":
                    PI[i].SetValue(this, Decimal.Parse(ReceiveStr[i]), null);
                    break;
                case "System.Double":
                    PI[i].SetValue(this, Double.Parse(ReceiveStr[i]), null);
                    break;
                case "System.Int32":
                    PI[i].SetValue(this, Int32.Parse(ReceiveStr[i]), null);
                    break;
                case "System.Single":
                    PI[i].SetValue(this, Single.Parse(ReceiveStr[i]), null);
                    break;
            }

        }
    }
}
