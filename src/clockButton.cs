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
    /// Shows the clock: fillAmount goes from 0 to 1 while filling.
    /// </summary>
    public Image FillImage;
    /// <summary>
    /// Seconds the button stays in use after a click (scaled time, so a paused game waits).
    /// </summary>
    public float DisableTime = 5f;

    private State currentState = State.Disable;
    private float elapsed;
    private System.Action action;

    public State CurrentState
    {
        get { return currentState; }
    }

    public bool InUse
    {
        get { return currentState == State.Fill; }
    }

    public bool ButtonInteractable
    {
        set { btn.interactable = value; }
    }

    /// <summary>
    /// Starts idle: button not interactable, clock empty. A scene's objects wake once its builder
    /// returns (a hidden one when first shown), so btn is set by then.
    /// </summary>
    void Awake()
    {
        ButtonInteractable = false;
        FillImage.fillAmount = 0;
        btn.onClick.AddListener(OnClick);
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
        if (elapsed >= DisableTime)
        {
            Finish();
            return;
        }
        FillImage.fillAmount = elapsed / DisableTime;
    }

    /// <summary>
    /// The action a click runs (as well as whatever the scene wires to the button). It replaces
    /// any action given before.
    /// </summary>
    public void SetAction(System.Action action)
    {
        this.action = action;
    }

    /// <summary>
    /// Stops the clock: State.Disable, not in use, button not interactable.
    /// </summary>
    public void SetDisable()
    {
        ButtonInteractable = false;
        FillImage.fillAmount = 0;
        ChangeState(State.Disable);
    }

    void OnClick()
    {
        if (action != null)
            action();
        StartClock();
    }

    void StartClock()
    {
        elapsed = 0;
        ButtonInteractable = false;
        ChangeState(State.Fill);
    }

    void Finish()
    {
        FillImage.fillAmount = 0;
        ChangeState(State.Disable);
    }

    void ChangeState(State NewState)
    {
        if (currentState == NewState)
            return;
        currentState = NewState;
        ChangedStatus(new EventArgClock { Status = NewState });
    }
}
