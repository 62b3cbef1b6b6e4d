using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps a stack of indexes into InnerWindow so Escape closes the most recently shown window first,
/// and loads BackScene once no window is left open.
/// </summary>
public class SceneAndWindowController : MonoBehaviour
{
    /// <summary>
    /// Static instance in scene
    /// </summary>
    public static SceneAndWindowController Instance;

    /// <summary>
    /// بسته شدن پنجر با دکمه بازگشت غیر فعال می شود
    /// <br />
    /// when is <b>true</b> then the Escape key does not call <b>public Back()</b>
    /// </summary>
    public bool Lock;

    /// <summary>
    /// پنجره قبل هنگام نمایش پنجره جدید مخفی می شود و با بسته شدن آن دوباره نمایش داده می شود
    /// <br />
    /// when is true then the back window is hidden while a new window is shown and shown again when the new window closes
    /// </summary>
    [Tooltip("Hide back window when new window show")]
    public bool HideBackWindow;

    /// <summary>
    /// صحنه قبل که باید بازگردیم در صورت بسته شدن تمام پنجره ها
    /// <br />
    /// back scene when Back pressed and dont exist InnerWindow
    /// </summary>
    public OurScenes BackScene;

    /// <summary>
    /// اگر زیر مجموعه یا پنجره در صحنه وجود داشته باشد  تیک باید زده شود
    /// <br />
    /// if is have Window in scene then active this option
    /// </summary>
    public bool HasInnerWindow;

    /// <summary>
    /// رزرو کردن پنجره اول
    /// <br />
    /// active or deactive first window(InnerWindow component)
    /// </summary>
    public bool KeppFirstInnerWindow;

    /// <summary>
    /// همه ی زیر مجموعه 
    /// <br />
    /// all InnerWindow in scene
    /// </summary>
    public List<InnerWindows> InnerWindow;

    /// <summary>
    /// ترتیب پنجره ها
    /// <br />
    /// stack control for open and close window
    /// </summary>
    private Stack stackControl;

    /// <summary>
    /// مشخص می کند که با دکمه اسکیپ آیا به پنجره اصلی باز گردیم یا نه
    /// <br />
    /// Specifies whether the Escape key returns to the original window or not
    /// </summary>
    [Tooltip("دﻮﺷ هﺩﺍﺩ ﺶﻳﺎﻤﻧ ﻱﺍ هﺮﺠﻨﭘ دﻮﺷ هﺩﺯ ESC ﻪﻨﺤﺻ ﻪﺸﻳﺭ رﺩ ﻪﮐ ﻲﻣﺎﮕﻨﻫ")]
    public bool ShowWindowInRoot;

    /// <summary>
    /// نام پنجره ای که برای برگشت در نظر گرفته شده ( داخل همان صحنه فعلی )
    /// <br />
    /// name window for active after close other window(inner-child window) by escape
    /// <br />
    /// <br />
    /// 
    /// نوع بدنه تابع مشخص می کند که خود برنامه 
    /// بصورت خودکار یک پنجره فعال کند  و به صحنه قبل باز نگردد
    /// <br />
    /// Function type specifies that the application itself
    /// Automatically activates a window and does not revert to the previous scene
    /// </summary>
    public string NameWindowInRoot;

    /// <summary>
    /// رویداد بازگشت پنجره ها که محل استفاده این متد در تابع بک در پایین می باشد
    /// </summary>
    public delegate void Escape(TypeWindow Type, string RootName, bool Root);

    /// <summary>
    /// رویداد بازگشت پنجره ها که محل استفاده این متد در تابع بک در پایین می باشد
    /// </summary>
    public event Escape OnEscape;

    public void Awake()
    {
        //Awake faster than Start

        Instance = this;
        // The stack is created in Awake so other components can call Show or AddInnerWindow from
        // their own Awake or Start.
        stackControl = new Stack();
    }

    private void Update()
    {
        //بازگشت به عقب
        //go back
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Lock) return;

            Back();
        }
    }

    public void Back()
    {
        // HasInnerWindow must be set in the inspector for the stack to be used at all; when it is
        // false Back always goes straight to BackScene.
        if (HasInnerWindow)
        {
            //هیچ پنجره ای در بالا نمایش داده نمی شود
            //No window is displayed above
            if (stackControl.Count == 0)
            {
                //تابع رویداد را فراخوانی کن
                //Call the event function
                if (OnEscape != null)
                    OnEscape(TypeWindow.Scene, string.Empty, false);

                // With ShowWindowInRoot set, pressing Escape with no open window reopens
                // NameWindowInRoot instead of leaving the scene.
                if (ShowWindowInRoot)
                {
                    //پنجره که در بازگشت نمایش داده می شود را فعال کن
                    //Activate the window that is displayed in the back
                    Show(NameWindowInRoot);
                    return;
                }

                // BackScene value None means stay in this scene; only the event is raised.
                if (BackScene.ToString() == "None") return;

                //صحنه انتخابی بازگشت را نمایش بده
                //Show the selected scene
                SceneManager.LoadScene(BackScene.ToString());
            }
            else
            {
                ////آیا پنجره اول رزرو شود
                ////Whether the first window is reserved

                ////آخرین پنجره باز می اگر بیشتر از یک پنجره در آن صحنه باز شده باشد  و پنجره اول رزرو می شود
                ////scond-last window show
                //Window scond-last >= 2
                //and Reserved first window
                if (stackControl.Count == 1 && KeppFirstInnerWindow)
                {
                    //تابع رویداد را فراخوانی کن
                    //Call the event function
                    if (OnEscape != null)
                        OnEscape(TypeWindow.Root, InnerWindow[(int)stackControl.Peek()].RootName, true);

                    // The first window stays open and on the stack; listeners get Root with its
                    // name so they can act on it instead.
                    return;
                }

                //حذف پنجره باز در صورت عدم وجود رزرو شدن پنجره اول قبل از رزرو شدن پنجره بعدی
                //Removal of an open window If not available, the window should be reserved
                int x = (int)stackControl.Pop();

                //تابع رویداد را فراخوانی کن
                //Call the event function
                if (OnEscape != null)
                    if (stackControl.Count == 0)
                        OnEscape(TypeWindow.Root, InnerWindow[x].RootName, true);
                    else
                        OnEscape(TypeWindow.Inner, InnerWindow[x].RootName, false);

                //آیا پنجره قبل مخفی شود
                //آیا پنجره فعال در بالا است
                //is back window hide
                //is last window is active
                if (stackControl.Count > 0 && HideBackWindow)
                {
                    //فعال کردن پنجره قبل ( از پشت پنجره فعال با حذف آن از روی استک )
                    //Activate the previous window(Window active back with remove window to the back)
                    InnerWindow[(int)stackControl.Peek()].Window.SetActive(true);
                }

                //حذف پنجره باز از صحنه
                //Delete Open window from the scene
                InnerWindow[x].Window.SetActive(false);
            }
        }
        else
        {
            //تابع رویداد را فراخوانی کن
            //Call the event function
            if (OnEscape != null)
                OnEscape(TypeWindow.Scene, string.Empty, false);

            if (BackScene.ToString() == "None") return;


            //در صورت نبودن پنجره سوپر صحنه با رویداد باز میگردیم
            //In the absence of a super scene, the event occurs
            SceneManager.LoadScene(BackScene.ToString());
        }

    }

    /// <summary>
    /// بسته شدن فعلی بدون فراخوانی رویداد
    /// فقط زمانی فراخوانی می شود که به صورت دستی ویندوز بسته شود بدون بازگیست
    /// <br />
    /// Closing the current event without call the event function
    /// It is only called when the Windows is closed manually without a return
    /// </summary>
    public void BackWithoutEvent()
    {
        // Same flow as Back, but no event is raised once a window is on the stack; with the stack
        // empty the Scene event is still raised.
        if (HasInnerWindow)
        {
            //هیچ پنجره ای در بالا نمایش داده نمی شود
            //No window is displayed above
            if (stackControl.Count == 0)
            {
                //تابع رویداد را فراخوانی کن
                //Call the event function
                if (OnEscape != null)
                    OnEscape(TypeWindow.Scene, string.Empty, false);

                if (BackScene.ToString() == "None") return;

                //صحنه انتخابی بازگشت را نمایش بده
                //Show the selected scene
                SceneManager.LoadScene(BackScene.ToString());
            }
            else
            {
                ////آیا پنجره اول رزرو شود
                ////Whether the first window is reserved

                ////آخرین پنجره باز می اگر بیشتر از یک پنجره در آن صحنه باز شده باشد  و پنجره اول رزرو می شود
                ////scond-last window show
                //Window scond-last >= 2
                //and Reserved first window
                if (stackControl.Count == 1 && KeppFirstInnerWindow)
                {

                    return;
                }

                //حذف پنجره باز در صورت عدم وجود رزرو شدن پنجره اول قبل از رزرو شدن پنجره بعدی
                //Removal of an open window If not available, the window should be reserved
                int x = (int)stackControl.Pop();

                //آیا پنجره قبل مخفی شود
                //آیا پنجره فعال در بالا است
                //is back window hide
                //is last window is active
                if (stackControl.Count > 0 && HideBackWindow)
                {
                    //فعال کردن پنجره قبل ( از پشت پنجره فعال با حذف آن از روی استک )
                    //Activate the previous window(Window active back with remove window to the back)
                    InnerWindow[(int)stackControl.Peek()].Window.SetActive(true);
                }

                //حذف پنجره باز از صحنه
                //Delete Open window from the scene
                InnerWindow[x].Window.SetActive(false);
            }
        }
        else
        {
            if (BackScene.ToString() == "None") return;


            //در صورت نبودن پنجره سوپر صحنه با رویداد باز میگردیم
            //In the absence of a super scene, the event occurs
            SceneManager.LoadScene(BackScene.ToString());
        }

    }

    /// <summary>
    /// بازگشت به صحنه قبل
    /// <br />
    /// back to back scene
    /// </summary>
    public void GotoBackScene()
    {
        SceneManager.LoadScene(BackScene.ToString());
    }

    /// <summary>
    /// نمایش زیر مجموعه با شماره ای که در لیست پنجره ها وارد شده است
    /// <br />
    /// Show inner-window by index in list <see cref="InnerWindow"/>
    /// </summary>
    /// <param name="Index"></param>
    public void Show(int Index)
    {
        object[] m = stackControl.ToArray();

        var canAdd = true;

        //بررسی صحت وارد کردن پنجره
        //check the validity of the window
        for (int i = 0; i < stackControl.Count; i++)
        {
            // A window already on the stack is not pushed again, but it is still activated and the
            // current top may still be hidden.
            if ((int)m[i] == Index) { canAdd = false; }
        }


        //آیا پنجره قبل مخفی شود
        //آیا پنجره فعال در بالا است
        //is back window hide
        //is last window is active
        if (stackControl.Count > 0 && HideBackWindow)
        {
            //غیر فعال کردن پنجره قبل
            //Deactivate the previous window
            InnerWindow[(int)stackControl.Peek()].Window.SetActive(false);
        }


        //اضافه کردن پنجره به استک
        //Add window to stack
        if (canAdd) stackControl.Push(Index);

        //فعال کردن پنجره در صحنه
        //Active window in Scene
        InnerWindow[Index].Window.SetActive(true);
    }

    /// <summary>
    /// نمایش زیر مجموعه با نام پنجره ای که در لیست پنجره ها تعریف شده است
    /// <br />
    /// Show inner-window by name in list <see cref="InnerWindow"/>
    /// </summary>
    /// <param name="Name"></param>
    public void Show(string Name)
    {
        // Showing the window that is already on top does nothing, so it is not pushed twice.
        if (ActiveWindow().ToUpper() == Name.ToUpper()) return;


        int w = -1;
        for (int i = 0; i < InnerWindow.Count; i++)
        {
            if (InnerWindow[i].RootName.ToUpper() == Name.ToUpper())
            {
                w = i;
                break;
            }
        }


        // Unknown names are only logged; the stack and windows are left unchanged.
        if (w == -1)
        {
            //اگر نام پنجره معتبر نباشد خطا ثبت می شود
            //If the name is invalid, an error is logged
            Debug.LogError("Not Found Root Name");
            return;
        }


        //آیا پنجره قبل مخفی شود
        //آیا پنجره فعال در بالا است
        //is back window hide
        //is last window is active
        if (stackControl.Count > 0 && HideBackWindow)
        {
            //غیر فعال کردن پنجره قبل
            //Deactivate the previous window
            InnerWindow[(int)stackControl.Peek()].Window.SetActive(false);
        }

        //اضافه کردن پنجره به استک
        //Add window to stack
        // A window already on the stack is moved to its top rather than pushed a second time.
        object[] m = stackControl.ToArray();
        stackControl.Clear();
        for (int i = m.Length - 1; i >= 0; i--)
            if ((int)m[i] != w) stackControl.Push(m[i]);
        stackControl.Push(w);

        //فعال کردن پنجره در صحنه
        //Active window in Scene
        InnerWindow[w].Window.SetActive(true);
    }

    /// <summary>
    /// انتخاب صحنه
    /// <br />
    /// Goto scene
    /// </summary>
    /// <param name="scene"></param>
    public void GotoScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// خروج از برنامه
    /// <br />
    /// Quit from Game
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// نام پنجره ای که در حال حاضر فعال است 
    /// <br />
    /// name Active window
    /// </summary>
    /// <returns></returns>
    public string ActiveWindow()
    {
        if (stackControl.Count == 0)
            return string.Empty;
        else
            return InnerWindow[(int)stackControl.Peek()].RootName;
    }

    /// <summary>
    /// بازگودانی گیم آبجکت پنجره فعلی
    /// <br />
    /// returning active window GameObject
    /// </summary>
    /// <returns></returns>
    public GameObject GetObjectActiveWindow()
    {
        // Throws when no window is open, because Peek fails on an empty stack.
        return InnerWindow[(int)stackControl.Peek()].Window;
    }


    public void OnDestroy()
    {
        OnEscape = null;
        Instance = null;
    }


    public void HideActiveWindow()
    {
        // Throws on an empty stack; the window below is not reactivated even when HideBackWindow
        // is set.
        var x = (int)stackControl.Pop();
        InnerWindow[x].Window.SetActive(false);
    }

    /// <summary>
    /// تمام زیر مجموعه ها را مخفی می کند
    /// prived all inner window
    /// </summary>
    public void HideAllInnerWindow()
    {
        // With KeppFirstInnerWindow set, the bottom window stays on the stack and stays visible.
        if (KeppFirstInnerWindow)
        {
            while (stackControl.Count > 1)
            {
                var x = (int)stackControl.Pop();
                InnerWindow[x].Window.SetActive(false);
            }
            // The bottom window was hidden when the next one was shown over it.
            if (stackControl.Count > 0 && HideBackWindow)
                InnerWindow[(int)stackControl.Peek()].Window.SetActive(true);
        }
        else
        {
            while (stackControl.Count > 0)
            {
                var x = (int)stackControl.Pop();
                InnerWindow[x].Window.SetActive(false);
            }
        }
    }

    public void AddInnerWindow(string RootName, GameObject Object)
    {
        // Names are compared case-insensitively, so a second registration under the same name is
        // ignored and keeps the first GameObject.
        if (InnerWindow.Find(m => m.RootName.ToUpper() == RootName.ToUpper()) != null) return;

        InnerWindow.Add(new InnerWindows()
        {
            RootName = RootName,
            Window = Object
        });
    }

    /// <summary>
    /// Pause and regaining focus both raise the Pause event, so a listener can receive it twice in
    /// a row when the app resumes.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause && OnEscape != null)
        {
            OnEscape(TypeWindow.Pause, string.Empty, false);
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus && OnEscape != null)
        {
            OnEscape(TypeWindow.Pause, string.Empty, false);
        }
    }
}
