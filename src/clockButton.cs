using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ride button of a run with its clock (Forghon: ride 0 bought with coins; RideReuse: buy back
/// the last ride). Idle it is in State.Disable and MovementControl makes the button interactable
/// once the coins cover the price. A click runs the action and starts the clock: State.Fill and
/// InUse for DisableTime seconds of game time, filling FillImage, then State.Disable again.
/// </summary>
public class clockButton : MonoBehaviour
{
    public delegate void ChangedStatusHandler(EventArgClock arg);
    /// <summary>
    /// Raised at each change of state, after CurrentState and InUse hold the new values.
    /// </summary>
    public event ChangedStatusHandler ChangedStatus;

    public Button btn;
    /// <summary>
    /// Shows the clock: fillAmount goes from 0 to 1 while filling. May be left empty.
    /// </summary>
    public Image FillImage;
    /// <summary>
    /// Seconds the button stays in use after a click (scaled time, so a paused game waits).
    /// </summary>
    public float DisableTime = 5f;

    private State currentState = State.Disable;
    private bool inUse;
    private float elapsed;
    private bool listening;
    private System.Action action;

    public State CurrentState
    {
        get { return currentState; }
    }

    public bool InUse
    {
        get { return inUse; }
    }

    public bool ButtonInteractable
    {
        get { return btn != null && btn.interactable; }
        set
        {
            if (btn != null)
                btn.interactable = value;
        }
    }

    /// <summary>
    /// Starts idle: State.Disable, not in use, button not interactable, clock empty.
    /// </summary>
    void Awake()
    {
        if (!inUse)
        {
            currentState = State.Disable;
            ButtonInteractable = false;
            SetFill(0);
        }
        Listen();
    }

    /// <summary>
    /// Listens here too, for a button given after Awake.
    /// </summary>
    void Start()
    {
        Listen();
    }

    /// <summary>
    /// Runs only while the object is active, so a hidden clock waits and finishes once it is shown
    /// again.
    /// </summary>
    void Update()
    {
        if (currentState != State.Fill)
            return;
        elapsed += Time.deltaTime;
        if (DisableTime <= 0 || elapsed >= DisableTime)
        {
            Finish();
            return;
        }
        SetFill(elapsed / DisableTime);
    }

    /// <summary>
    /// The action a click runs (as well as whatever the scene wires to the button). It replaces
    /// any action given before.
    /// </summary>
    public void SetAction(System.Action action)
    {
        this.action = action;
        Listen();
    }

    /// <summary>
    /// Stops the clock: State.Disable, not in use, button not interactable.
    /// </summary>
    public void SetDisable()
    {
        elapsed = 0;
        inUse = false;
        ButtonInteractable = false;
        SetFill(0);
        ChangeState(State.Disable);
    }

    void Listen()
    {
        if (listening || btn == null)
            return;
        btn.onClick.AddListener(OnClick);
        listening = true;
    }

    void OnClick()
    {
        // A click while the clock runs does not start it again.
        if (inUse)
            return;
        if (action != null)
            action();
        StartClock();
    }

    void StartClock()
    {
        elapsed = 0;
        inUse = true;
        ButtonInteractable = false;
        SetFill(0);
        ChangeState(State.Fill);
    }

    void Finish()
    {
        elapsed = 0;
        inUse = false;
        SetFill(0);
        ChangeState(State.Disable);
    }

    void ChangeState(State NewState)
    {
        if (currentState == NewState)
            return;
        currentState = NewState;
        if (ChangedStatus != null)
            ChangedStatus(new EventArgClock { Status = NewState });
    }

    void SetFill(float Amount)
    {
        if (FillImage != null)
            FillImage.fillAmount = Mathf.Clamp01(Amount);
    }
}
