/*
 * Sends game data to a web server and fetches records back, reporting each result through C#
 * events on a singleton that can persist across scenes. Each upload coroutine builds a WWWForm
 * with the encrypted payload, the site pass, an encrypted device-id;version string and an action
 * name, posts it to insertRecord.aspx, waits for it to finish, and then raises an event or updates
 * a local record. Reads go to getRecords.aspx with the action and pass in the query string.
 * Profile and HistoryBuy join their writable properties with semicolons and store the result
 * encrypted in PlayerPrefs, and the upload paths reload and re-save them to record the outcome.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Security;
using System.Collections.Generic;
using System;
public class SaveInServer : MonoBehaviour {
      /// <summary>
      /// With DontDestroy on, the first instance keeps this field and any later one destroys its
      /// own GameObject, so the field keeps pointing at the survivor.
      /// </summary>
      public static SaveInServer Instance;
    public bool DontDestroy = true;
    
    public void Awake()
    {
        if (DontDestroy)
        {
            if (Instance != null)
            {
                // Returning here stops the duplicate from overwriting Instance, because Destroy
                // takes effect only later.
                Destroy(this.gameObject);
                return;
            }
            DontDestroyOnLoad(this.gameObject);
        }
        // With DontDestroy off, each new instance replaces the previous one in Instance, and this
        // object is not kept across scene loads.
        Instance = this;
    }
    public delegate void DoneUploadProfileDelegate(UploadEventArgsProfile e);
    /// <summary>
    /// Raised by SendProfile after the post finishes, with Success false and the WWW error text on
    /// failure.
    /// </summary>
    public event DoneUploadProfileDelegate OnDoneUploadProfile;
    public delegate void DoneCheck(bool Success);
    public event DoneCheck OnDoneCheck;
    public delegate void GetProfileDelegate(Profile p, string UserInfromation, bool Success);
    public event GetProfileDelegate OnGetProfile;
    public delegate void GetAwardDelegate(bool Success, Award aw);
    /// <summary>
    /// Raised by WaitForRequestAward; when the reply decrypts to an empty string, the award
    /// argument is null even though Success is true.
    /// </summary>
    public event GetAwardDelegate OnGetAward;
    //Server
    public string SiteAddress = "http://localhost:1202/";
    /// <summary>
    /// Computed once when the type is first used, then sent unchanged in the p form field or query
    /// parameter of every server request.
    /// </summary>
    public static string PassForSite = Encryptor.Encode("SITE_PASSWORD_PLACEHOLDER");
    public delegate void CheckConnectToInternet(bool Success);

    #region Save

    /// <summary>
    /// Reloads the stored profile from PlayerPrefs and uploads it; the overload below sends a
    /// profile built by the caller without reloading it.
    /// </summary>
    public void SaveProfileOnServer()
    {
        Profile p = new Profile();
        p.Relaod();
        // PV holds the device identifier and the game version joined by a semicolon, and it is
        // encrypted inside the coroutine.
        StartCoroutine(SendProfile(p.ToString(), PassForSite, SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, "Profile"));
    }
    public void SaveProfileOnServer(Profile Pro)
    {
        StartCoroutine(SendProfile(Pro.ToString(), PassForSite, SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, "Profile"));
    }
    /// <summary>
    /// After the post completes, the profile stored in PlayerPrefs is reloaded rather than reusing
    /// the sent data, so the flag written afterwards lands on whatever is stored at that moment.
    /// </summary>
    IEnumerator SendProfile(string data, string p, string PV, string action)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(data), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt(PV));
        form.AddField("action", action);
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
        Profile pr = new Profile();
        pr.Relaod();
        // A request error sets SendToServer true on the stored profile and a clean response sets
        // it false, both before OnDoneUploadProfile is raised.
        if (!string.IsNullOrEmpty(w.error))
        {
            pr.SendToServer = true;
            pr.Save();
            if (OnDoneUploadProfile != null)
            {
                OnDoneUploadProfile(new UploadEventArgsProfile { ErrorMessage = w.error, Success = false });
            }
        }
        else
        {
            pr.SendToServer = false;
            pr.Save();
            if (OnDoneUploadProfile != null)
            {
                OnDoneUploadProfile(new UploadEventArgsProfile { Success = true });
            }
        }
    }

    /// <summary>
    /// Uploads the stored purchase history together with the gem count, joined as history;;;gems;
    /// for example, History abc with SendToServer False and 5 gems gives abc;False;;;5.
    /// </summary>
    public void SaveBuyGem()
    {
        HistoryBuy h = new HistoryBuy();
        h.Relaod();
        // When PDC is null, a PublicDataControl is built and reloaded before PDC is read on the
        // next line.
        if (PublicDataControl.PDC == null)
        {
            PublicDataControl p = new PublicDataControl();
            p.Reload();
        }
        string s = h.ToString() + ";;;" + PublicDataControl.PDC.GetGemReal();
        StartCoroutine(SendDataHistoryBuy(s, PassForSite, SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, "HistoryBuy"));
    }
    IEnumerator SendDataHistoryBuy(string data, string p, string PV, string action)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(data), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt(PV));
        form.AddField("action", action);
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
        HistoryBuy h = new HistoryBuy();
        h.Relaod();
        // Here a response with no error sets SendToServer true and an error sets it false.
        if (string.IsNullOrEmpty(w.error))
        {
            h.SendToServer = true;
            h.Save();
        }
        else{
            h.SendToServer = false;
            h.Save();
        }
    }
    #endregion
    #region Retrive

    public delegate void DonePublicData(UploadEventArgs e, string action, string ReturnValue);
    public event DonePublicData OnDonePublicData;
    public delegate void delegateGetRecords(UploadEventArgs e, string Records, string action);
    public event delegateGetRecords OnGetRecords;

    /// <summary>
    /// Asks for the pending award: the action and pass travel in the query string, while the
    /// encrypted device-id;version goes in the POST body.
    /// </summary>
    public void GetAward()
    {
        string url = SiteAddress + string.Format("getRecords.aspx?Action={0}&p={1}", "Award", PassForSite);
        WWWForm form = new WWWForm();
        form.AddField("PV", Encryptor.Encrypt(SystemInfo.deviceUniqueIdentifier+";"+CurrentGame.Version));
        WWW w = new WWW(url, form);
        StartCoroutine(WaitForRequestAward(w));
    }
    IEnumerator WaitForRequestAward(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            // An empty reply ends the coroutine without raising OnGetAward, so listeners hear
            // nothing in that case.
            if (string.IsNullOrEmpty(www.text))
            {
                yield break;
            }
            // The decrypted text is read as id;amount;description; for example, 7;100;Bonus gives
            // ID 7, Amount 100 and Desc Bonus. Fewer than three fields or non-numeric values throw
            // inside the coroutine.
            string data = Encryptor.Decrypt(www.text);
            Award a = null;
            if (data != string.Empty)
            {
                a = new Award();
                string[] d = data.Split(';');
                a.ID = int.Parse(d[0]);
                a.Amount = int.Parse(d[1]);
                a.Desc = d[2];
                a.Consume = false;
            }
            if (OnGetAward != null)
            {
                OnGetAward(true, a);
            }
        }
        else
        {
            if (OnGetAward != null)
            {
                OnGetAward(false, null);
            }
        }

    }
    /// <summary>
    /// Posts caller data under a caller-chosen action; the action and the server's reply text are
    /// passed back through OnDonePublicData.
    /// </summary>
    public void SendData(string data, string action)
    {
        StartCoroutine(SendPublicData(data, PassForSite, SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, action));
    }

    IEnumerator SendPublicData(string data, string p, string PV, string action)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(data), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt(PV));
        form.AddField("action", action);
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
        // On failure the return value passed to listeners is an empty string instead of the reply
        // text.
        if (w.error == null)
        {
            if (OnDonePublicData != null)
            {
                OnDonePublicData(new UploadEventArgs { Success = true, ErrorMessage = string.Empty }, action, w.text);
            }
        }
        else
        {
            if (OnDonePublicData != null)
            {
                OnDonePublicData(new UploadEventArgs { Success = false, ErrorMessage = w.error }, action, string.Empty);
            }
        }
    }

    /////control Internet connection
    public void CheckInternetConnection(string SiteAddress = "http://google.com")
    {
        // The SiteAddress parameter hides the field of the same name, so the check requests the
        // given address or its default, not the game server; OnDoneCheck reports whether that
        // address answered without error.
        StartCoroutine(GetInternetConnection(SiteAddress));
    }

    IEnumerator GetInternetConnection(string SiteAddress)
    {
        WWW w = new WWW(SiteAddress);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            if (OnDoneCheck != null)
            {
                OnDoneCheck(false);
            }
        }
        else
        {
            if (OnDoneCheck != null)
            {
                OnDoneCheck(true);
            }
        }
    }

    /// <summary>
    /// Reports a delivered award id under the action AwardsDeliverGet; neither the reply nor any
    /// error is examined, and no event is raised.
    /// </summary>
    public void SendDelivary(int a_id)
    {
        StartCoroutine(SendDelivary(a_id, PassForSite, SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version));
    }
    IEnumerator SendDelivary(int a_id, string p, string PV)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(a_id.ToString()), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt(PV));
        form.AddField("action", "AwardsDeliverGet");
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
    }

    /// <summary>
    /// Nothing in this class raises OnGetChat, OnSendChat or OnGetProfileUser; ClearAllEvents only
    /// resets them.
    /// </summary>
    public delegate void delegateGetChat(UploadEventArgs e, string Records, string Data);
    public event delegateGetChat OnGetChat;
    public delegate void delegateSendChat(UploadEventArgs e, int idRecord, string Records);
    public event delegateSendChat OnSendChat;
    public delegate void delegateGetProfileUser(UploadEventArgs e, string Data);
    public event delegateGetProfileUser OnGetProfileUser;
    /// <summary>
    /// Requests the records from From to To for an action; GetCurrentRecords differs only in
    /// sending BeforAfter instead, and both report through OnGetRecords with the action passed
    /// back.
    /// </summary>
    public void GetRecords(int From,int To, string action)
    {
        string url = SiteAddress + string.Format("getRecords.aspx?Action={0}&p={1}&From={2}&To={3}", action, PassForSite, From, To);
        WWWForm form = new WWWForm();
        form.AddField("PV", Encryptor.Encrypt(SystemInfo.deviceUniqueIdentifier + ";"+CurrentGame.Version));
        WWW w = new WWW(url, form);
        StartCoroutine(WaitForRequestGetRecords(w, action));
    }

    public void GetCurrentRecords(int beforAfter, string action)
    {
        string url = SiteAddress + string.Format("getRecords.aspx?Action={0}&p={1}&BeforAfter={2}", action, PassForSite, beforAfter);
        WWWForm form = new WWWForm();
        form.AddField("PV", Encryptor.Encrypt(SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version));
        WWW w = new WWW(url, form);
        StartCoroutine(WaitForRequestGetRecords(w, action));
    }

    /// <summary>
    /// Drops every subscriber of every event at once, including those added by other objects; the
    /// two methods below each clear a single event.
    /// </summary>
    public void ClearAllEvents()
    {
        OnDoneUploadProfile = null;
        OnDoneCheck = null;
        OnGetProfile = null;
        OnGetAward = null;
        OnDonePublicData = null;
        OnGetRecords = null;
        OnGetChat = null;
        OnSendChat = null;
        OnGetProfileUser = null;
    }
    public void ClearDoneUploadProfileEvent()
    {
        OnDoneUploadProfile = null;
    }
    public void ClearDonePublicDataEvent()
    {
        OnDonePublicData = null;
    }
    /// <summary>
    /// On success the records argument is the decrypted reply, or empty when
    /// StringExtention.IsNullEmptyWhiteSpace rejects the reply; on error it is null, so listeners
    /// can tell the two cases apart.
    /// </summary>
    IEnumerator WaitForRequestGetRecords(WWW www, string action)
    {
        yield return www;
        string lst = string.Empty;
        // check for errors
        if (www.error == null)
        {
            if (!StringExtention.IsNullEmptyWhiteSpace(www.text))
            {
                lst = Encryptor.Decrypt(www.text);
            }
            if (OnGetRecords != null)
            {
                OnGetRecords(new UploadEventArgs { Success = true, ErrorMessage = string.Empty }, lst,action);
            }
           
        }
        else
        {
            if (OnGetRecords != null)
            {
                OnGetRecords(new UploadEventArgs { Success = false, ErrorMessage = www.error }, null, action);
            }
        }
    }
    #endregion
}

/// <summary>
/// ToString writes the value of each writable property followed by a semicolon, in the order
/// GetProperties returns them; for example, u, e and False give u;e;False; with a trailing
/// separator.
/// </summary>
public class Profile
{
    public string UserName
    {
        set;
        get;
    }
    public string Email
    {
        set;
        get;
    }
    public bool SendToServer
    {
        set;
        get;
    }
    /// <summary>
    /// This value is encrypted and used as the PlayerPrefs key, so each class with its own Name
    /// keeps a separate slot.
    /// </summary>
    public string Name = "ProfileRunner";
    public override string ToString()
    {
        string s = string.Empty;
        foreach (var p in this.GetType().GetProperties())
        {
            if (p.CanWrite)
            {
                s += p.GetValue(this, null) + ";";
            }
        }

        return s;
    }
    public void Save()
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(ToString()));
        PlayerPrefs.Save();
    }
    /// <summary>
    /// With nothing stored, the two strings are cleared and SendToServer is left unchanged;
    /// otherwise the stored text is decrypted, split on semicolons, and the i-th piece is parsed
    /// into the i-th property according to its type name.
    /// </summary>
    public void Relaod()
    {
        string s = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        if (s == string.Empty)
        {
            UserName = Email = string.Empty;
            return;
        }
        s = Encryptor.Decrypt(s);
        string[] a = s.Split(';');
        PropertyInfo[] props = this.GetType().GetProperties();
        for (int i = 0; i < props.Length; i++)
        {
            PropertyInfo p = props[i];
            if (p.CanWrite)
            {
                
                // Only the listed primitive types, DateTime and String are restored, and a
                // property of any other type keeps its current value; parse failures throw to the
                // caller.
                switch (p.PropertyType.FullName)
                {
                    case "System.Boolean":
                        p.SetValue(this, bool.Parse(a[i]), null);
                        break;
                    case "System.Byte":
                        p.SetValue(this, byte.Parse(a[i]), null);
                        break;
                    case "System.Char":
                        p.SetValue(this, char.Parse(a[i]), null);
                        break;
                    case "System.DateTime":
                        p.SetValue(this, DateTime.Parse(a[i]), null);
                        break;
                    case "System.Decimal":
                        p.SetValue(this, decimal.Parse(a[i]), null);
                        break;
                    case "System.Double":
                        p.SetValue(this, double.Parse(a[i]), null);
                        break;
                    case "System.Int32":
                        p.SetValue(this, int.Parse(a[i]), null);
                        break;
                    case "System.Single":
                        p.SetValue(this, float.Parse(a[i]), null);
                        break;
                    case "System.String":
                        p.SetValue(this, a[i], null);
                        break;
                }
            }
            
        }
    }
}

/// <summary>
/// Uses the same storage scheme as Profile under its own key, except that ToString drops the final
/// semicolon: History abc and SendToServer True give abc;True.
/// </summary>
public class HistoryBuy
{
    public string History
    {
        get;
        set;
    }
    public bool SendToServer
    {
        set;
        get;
    }
    public string Name = "HBRunner";
    public override string ToString()
    {
        string s = string.Empty;
        foreach (var p in this.GetType().GetProperties())
        {
            if (p.CanWrite)
            {
                s += p.GetValue(this, null) + ";";
            }
        }

        return s.Substring(0, s.Length - 1);
    }
    public void Save()
    {
        PlayerPrefs.SetString(Encryptor.Encrypt(Name), Encryptor.Encrypt(ToString()));
        PlayerPrefs.Save();
    }
    public void Relaod()
    {
        string s = PlayerPrefs.GetString(Encryptor.Encrypt(Name), string.Empty);
        if (s == string.Empty)
        {
            History = string.Empty;
            return;
        }
        s = Encryptor.Decrypt(s);
        string[] a = s.Split(';');
        PropertyInfo[] props = this.GetType().GetProperties();
        for (int i = 0; i < props.Length; i++)
        {
            PropertyInfo p = props[i];
            if (p.CanWrite)
            {
                
                switch (p.PropertyType.FullName)
                {
                    case "System.Boolean":
                        p.SetValue(this, bool.Parse(a[i]), null);
                        break;
                    case "System.Byte":
                        p.SetValue(this, byte.Parse(a[i]), null);
                        break;
                    case "System.Char":
                        p.SetValue(this, char.Parse(a[i]), null);
                        break;
                    case "System.DateTime":
                        p.SetValue(this, DateTime.Parse(a[i]), null);
                        break;
                    case "System.Decimal":
                        p.SetValue(this, decimal.Parse(a[i]), null);
                        break;
                    case "System.Double":
                        p.SetValue(this, double.Parse(a[i]), null);
                        break;
                    case "System.Int32":
                        p.SetValue(this, int.Parse(a[i]), null);
                        break;
                    case "System.Single":
                        p.SetValue(this, float.Parse(a[i]), null);
                        break;
                    case "System.String":
                        p.SetValue(this, a[i], null);
                        break;
                }
            }
            
        }
        

    }

    
}

/// <summary>
/// Passed to OnDoneUploadProfile, where ErrorMessage is set only on failure.
/// </summary>
public class UploadEventArgsProfile
{
    public string ErrorMessage;
    public bool Success;
    
}
/// <summary>
/// Carried by OnDonePublicData and OnGetRecords; ErrorMessage holds the WWW error text when Success
/// is false and is empty on success.
/// </summary>
public class UploadEventArgs
{
    public string ErrorMessage;
    public bool Success;
}
