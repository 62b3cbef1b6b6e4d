/*
 * Shows a modal message window through SceneAndWindowController, optionally with one action
 * button, and keeps the most recently initialized instance in a static field. The window object is
 * registered with the controller only once the controller exists, and each Show retries that
 * registration until it succeeds, so a message box that wakes before the controller can still open
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSGBox : MonoBehaviour
{

    public Text txtShow;
    public GameObject MSG;
    public Button btnAction;
    public Text btnActionText;
    bool initialize = false;
    public static MSGBox Instance;
    public void Awake()
    {
        Initilize();
    }
    public void Initilize()
    {
        Instance = this;
        if (SceneAndWindowController.Instance != null)
        {
            SceneAndWindowController.Instance.AddInnerWindow("MSGBox", MSG);
            initialize = true;
        }
    }
    public void Show(string Message)
    {
        if (!initialize)
        {
            Initilize();
        }
        RTLText.CRTL(txtShow, Message);
        // Each Show hides the action button, so ShowButton has to be called after Show for the
        // button to appear.
        btnAction.gameObject.SetActive(false);
        SceneAndWindowController.Instance.Show("MSGBox");

    }
    public void Show(string Message, bool Lock)
    {
        if (!initialize)
        {
            Initilize();
        }
        RTLText.CRTL(txtShow, Message);
        SceneAndWindowController.Instance.Lock = Lock;
        btnAction.gameObject.SetActive(false);
        SceneAndWindowController.Instance.Show("MSGBox");
        
    }
    public void Hide(bool Lock = false)
    {
        txtShow.text = string.Empty;
        SceneAndWindowController.Instance.BackWithoutEvent();
        SceneAndWindowController.Instance.Lock = Lock;
    }
    /// <summary>
    /// Lock is applied at once, while the window closes only after the delay, through HideAfter
    /// invoked by name.
    /// </summary>
    public void Hide(float Second, bool Lock = false)
    {

        Invoke("HideAfter", Second);
        SceneAndWindowController.Instance.Lock = Lock;
    }

    void HideAfter()
    {
        SceneAndWindowController.Instance.BackWithoutEvent();
    }
    public void OnDestroy()
    {
        Instance = null;
    }
    public void SetAction(System.Action action)
    {
        // Earlier listeners are cleared so that a click runs only the most recently set action.
        btnAction.onClick.RemoveAllListeners();
        btnAction.onClick.AddListener(()=> {
            action();
        });
    }
    public void HideButton()
    {
        btnAction.gameObject.SetActive(false);
    }
    public void ShowButton(string Text)
    {
        btnActionText.text = Text.faConvert();
        btnAction.gameObject.SetActive(true);
    }
}
