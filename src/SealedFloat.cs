/*
 * Stores a float as the offset of val from a random baseVal, scaled by 10000, so it can stand in
 * for a float through implicit conversions and arithmetic operators. All three fields can be saved
 * and loaded through PlayerPrefs or a semicolon string. FakeValue is written alongside, but Value
 * never reads it.
 */
using System;
using UnityEngine;
#region SealedFloat

[Serializable]
public struct SealedFloat : IFormattable
{
    public float FakeValue;
    [SerializeField] private double baseVal;
    [SerializeField] private double val;

    float Value
    {
        get
        {
            // A struct that has never been set has baseVal 0 and reads as 0.
            if (baseVal == 0) return 0;

            return (float)Math.Round((val - baseVal) * 10000, 4);
        }
        set
        {
            // The base is picked once, on the first set, and kept for later sets; for example
            // baseVal 5000 and value 3 give val 5000.0003, which reads back as round(0.0003 *
            // 10000, 4) = 3.
            if (baseVal == 0) baseVal = UnityEngine.Random.Range(1000f, 15000f);

            val = baseVal + (value / 10000);
            this.FakeValue = value;
        }
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }



    public static implicit operator float(SealedFloat v)
    {
        return v.Value;
    }

    public static implicit operator SealedFloat(float v)
    {
        SealedFloat sd = new SealedFloat();
        sd.Value = v;

        return sd;
    }

    /// <summary>
    /// v is a copy, so the operand is untouched and the result keeps its baseVal.
    /// </summary>
    public static SealedFloat operator +(SealedFloat v, float v2)
    {
        v.Value = v.Value + v2;

        return v;
    }

    public static SealedFloat operator -(SealedFloat v, float v2)
    {
        v.Value = v.Value - v2;

        return v;
    }

    /// <summary>
    /// The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
    /// </summary>
    public static implicit operator int(SealedFloat v)
    {
        return (int)v.Value;
    }

    /// <summary>
    /// One whole unit equals 0.0001 in val, matching the 10000 scale used by Value. A never-set
    /// value first takes its base at 0.
    /// </summary>
    public static SealedFloat operator ++(SealedFloat v)
    {
        if (v.baseVal == 0) v.Value = 0;
        v.val += 0.0001d;
        v.FakeValue += 1;
        return v;
    }

    public static SealedFloat operator --(SealedFloat v)
    {
        if (v.baseVal == 0) v.Value = 0;
        v.val -= 0.0001d;
        v.FakeValue -= 1;
        return v;
    }




    public void Save(string Name)
    {
        PlayerPrefs.SetString(Name.Encrypt(), ToStringAll().Encrypt());
        PlayerPrefs.Save();
    }

    public void Load(string Name)
    {
        var saved = PlayerPrefs.GetString(Name.Encrypt(), string.Empty.Encrypt()).Decrypt();

        if (saved != string.Empty)
        {
            var v = saved.Split(';');
            FakeValue = float.Parse(v[0]);
            baseVal = double.Parse(v[1]);
            val = double.Parse(v[2]);
        }
    }


    /// <summary>
    /// Expects the FakeValue;baseVal;val form built by ToStringAll; an empty string leaves the
    /// fields as they are.
    /// </summary>
    public void Reload(string s)
    {
        if (s != string.Empty)
        {
            var v = s.Split(';');
            FakeValue = float.Parse(v[0]);
            baseVal = double.Parse(v[1]);
            val = double.Parse(v[2]);
        }
    }




    internal string ToString(string v)
    {
        return Value.ToString(v);
    }

    public string ToStringAll()
    {
        return string.Format("{0};{1};{2}", FakeValue, baseVal, val);
    }
}
#endregion
