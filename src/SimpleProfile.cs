using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Profile form shown as an inner window named SimpleProfile; saves locally first, then uploads and
/// waits for the server result.
/// </summary>
public class SimpleProfile : MonoBehaviour
{
    /// <summary>
    /// Static instance in scene
    /// </summary>
    public static SimpleProfile Instance;

    /// <summary>
    /// Instance SaveInServer
    /// </summary>
    private SaveInServer sis;

    /// <summary>
    /// Simple profile inner object
    /// </summary>
    public GameObject SP;

    /// <summary>
    /// inputfield name
    /// </summary>
    public InputField txtUserName;

    /// <summary>
    /// inputfield Email
    /// </summary>
    public InputField txtEmail;

    /// <summary>
    /// canvas profile object
    /// </summary>
    public GameObject CanvasProfile;

    /// <summary>
    /// back button
    /// </summary>
    public Button btnClose;

    /// <summary>
    /// check save profile first
    /// </summary>
    private bool initialize = false;

    public void Awake()
    {
        //Awake faster than Start

        Initilize();
    }

    /// <summary>
    /// The window can only be registered once the window controller exists; if it does not yet,
    /// ShowProfile retries later.
    /// </summary>
    public void Initilize()
    {
        Instance = this;

        if (SceneAndWindowController.Instance != null)
        {
            SceneAndWindowController.Instance.AddInnerWindow("SimpleProfile", SP);
            initialize = true;
        }
    }

    private void Start()
    {
        // SaveInServer.Instance must already exist when Start runs, or this line throws.
        sis = SaveInServer.Instance;
        sis.OnDoneUploadProfile += Sis_OnDoneUploadProfile;
        btnClose.onClick.AddListener(() => { SceneAndWindowController.Instance.Back(); });
    }


    /// <summary>
    /// called when sending the profile to the server is finished
    /// </summary>
    /// <param name="e"></param>
    private void Sis_OnDoneUploadProfile(UploadEventArgsProfile e)
    {
        Profile p = new Profile();
        p.Relaod();

        // The upload flag is stored either way so a failed upload can be told apart from a sent
        // profile later.
        if (e.Success)
        {
            p.SendToServer = true;
            // Gems are sent only after the profile upload succeeds.
            sis.SaveBuyGem();//send gem
            p.Save();
            MSGBox.Instance.Hide(false);

            //back to home scene
            SceneAndWindowController.Instance.Back();
        }
        else
        {
            MSGBox.Instance.Show("خطا در ارسال اطلاعات", false);
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() => { SceneAndWindowController.Instance.Back(); });

            p.SendToServer = false;
            p.Save();
        }
    }

    /// <summary>
    /// save profile in local and send to server
    /// </summary>
    public void SaveProfile()
    {
        if (txtUserName.text.IsNullEmptyWhiteSpace())
        {
            txtUserName.GetComponent<persianTextBoxControl>().error();
            return;
        }

        Profile p = new Profile();
        p.UserName = txtUserName.text;
        p.Email = txtEmail.text;
        // The profile is saved locally before uploading, so the entered data is kept even if the
        // upload fails.
        p.Save();

        MSGBox.Instance.Show("در حال ارسال اطلاعات به سرور", true);
        sis.SaveProfileOnServer(p);
    }

    /// <summary>
    /// show InnerWindow
    /// </summary>
    public void ShowProfile()
    {
        // Covers the case where this component woke before the window controller existed.
        if (!initialize) Initilize();

        SceneAndWindowController.Instance.Show("SimpleProfile");

        Profile p = new Profile();
        p.Relaod();

        setFieldText(txtUserName, p.UserName);
        setFieldText(txtEmail, p.Email);
    }

    /// <summary>
    /// Set Field use padding box UI
    /// </summary>
    /// <param name="TextBox"></param>
    /// <param name="InputText"></param>
    public void setFieldText(InputField TextBox, string InputText)
    {
        TextBox.text = InputText;
        // Assumes the third child of the input field holds the Text that shows the converted
        // string.
        TextBox.transform.GetChild(2).GetComponent<Text>().text = Fa.faConvert(InputText);

    }

}
