/*
 * Holds the player's coin and gem balances and a few counters, saved to PlayerPrefs as one
 * encrypted ';'-joined string of its public property values. The newest instance registers itself
 * as the static PDC. Balances are kept in internal units and converted by the CurrentScale factor:
 * getCurrentScale multiplies and rounds for display, and RealScaleToCurrentScale divides for
 * additions.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PublicDataControl
{
    public static PublicDataControl PDC;

    Scale currentScale;
    int scale;
    double baseCoin;
    double baseGem;

    public double Coin
    {
        get
        {
            // A zero field returns 0 instead of -baseCoin, so an instance whose coin was never set
            // reads as empty.
            if (coin == 0)
                return coin;
            return coin - baseCoin;
        }
        set
        {
            // The field stores value offset by a random base drawn in the constructor: with base
            // 4200, a value of 5 is stored as 4205 and reads back as 5.
            coin = baseCoin + value;
        }
    }
    public double Gem
    {
        get
        {
            if (gem == 0)
                return gem;
            return gem - baseGem;
        }
        set
        {
            gem = baseGem + value;
        }
    }
    public float ServerVersion { get; set; }

    public double HS { get; set; }
    public int GameCount { get; set; }
    public bool setComment { get; set; }

    public bool SaveInServer { get; set; }

    public string Name = "oUno6w";

    double coin;
    double gem;

    /// <summary>
    /// Each instance draws its own random bases between 1000 and 10000; the string constructor
    /// leaves them at 0.
    /// </summary>
    public PublicDataControl()
    {
        baseCoin = UnityEngine.Random.Range(1000f, 10000f);
        baseGem = UnityEngine.Random.Range(1000f, 10000f);
        PDC = this;
    }
    public PublicDataControl(string ToCreate)
    {
        PDC = this;
        SetProp(ToCreate);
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
    public void Reload()
    {
        string PrefsData = PlayerPrefs.GetString(Name, string.Empty);
        if (PrefsData == string.Empty)
        {
            // First run: a starting balance of 5 coins and 0.4 gems in internal units, which show
            // as 500 and 40 at Scale._100.
            Coin = 5;
            Gem = 0.4f;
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
        PlayerPrefs.SetString(Name, Encryptor.Encrypt(this.ToString()));
        PlayerPrefs.Save();
    }
    public string GetSaveString()
    {
        return this.ToString();
    }
    void SetProp(string ToCreate)
    {
        // Part i goes to property i in GetProperties order, the same order ToString writes. Coin
        // and Gem go through their setters, which reapply this instance's bases. CurrentScale is
        // an enum, so the default case leaves it unchanged.
        string[] PartsData = ToCreate.Split(';');
        PropertyInfo[] propertyInfos = GetType().GetProperties();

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
                default:
                    break;
            }
        }
    }

    public Scale CurrentScale
    {
        get { return currentScale; }
        // Also fills scale, which getCurrentScale multiplies by; until it is set, scale is 0 and
        // every converted amount is 0.
        set
        {
            currentScale = value;
            switch (value)
            {
                case Scale._1:
                    scale = 1;
                    break;
                case Scale._10:
                    scale = 10;
                    break;
                case Scale._100:
                    scale = 100;
                    break;
                case Scale._1000:
                    scale = 1000;
                    break;
                case Scale._10000:
                    scale = 10000;
                    break;
            }
        }
    }

    public static bool FirstTime = true;
    /// <summary>
    /// Multiplies by scale and rounds to a whole number: 1.234 at Scale._100 gives 123.4 and then
    /// 123. Scale._1 and unlisted scales round through float; the rest use Math.Round.
    /// </summary>
    public int getCurrentScale(double value)
    {
        switch (currentScale)
        {
            case Scale._1:
                return Mathf.RoundToInt((float)(value * scale));
            case Scale._10:
                return (int)Math.Round(value * scale, 0);
            case Scale._100:
                return (int)Math.Round(value * scale, 0);
            case Scale._1000:
                return (int)Math.Round(value * scale, 0);
            case Scale._10000:
                return (int)Math.Round(value * scale, 0);
            default:
                return Mathf.RoundToInt((float)(value * scale));
        }
    }
    public int GetCoinReal()
    {
        return getCurrentScale(Coin);
    }
    public int GetGemReal()
    {
        return getCurrentScale(Gem);
    }

    /// <summary>
    /// Inverse of getCurrentScale, without rounding: 250 at Scale._100 gives 2.5.
    /// </summary>
    public double RealScaleToCurrentScale(int value)
    {

        switch (currentScale)
        {
            case Scale._1:
                return value;
            case Scale._10:
                return (value / 10.0);
            case Scale._100:
                return (value / 100.0);
            case Scale._1000:
                return (value / 1000.0);
            case Scale._10000:
                return (value / 10000.0);
            default:
                return value;
        }
    }

    public void AddGem(int Count)
    {
        Gem += RealScaleToCurrentScale(Count);
    }
    public void AddCoin(int Count)
    {
        // Converts the whole-number count to internal units first, so AddCoin(250) at Scale._100
        // adds 2.5 and the shown total rises by 250.
        Coin += RealScaleToCurrentScale(Count);
    }
}
