// The host's stand-ins for animation clips: there are no clips here, so these send, at the clip's
// times, the events that the game's scripts wait for (as the engine's animation events do: a
// method called by name on the object's scripts, with a string parameter).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClipEvent
{
    public float Time;
    public string Function;
    public string Parameter;
}

/// <summary>A clip that plays when its object is enabled and sends its events in time order.</summary>
public class ClipEvents : MonoBehaviour
{
    public List<ClipEvent> Events = new List<ClipEvent>();
    public bool Unscaled;
    float elapsed;
    int next;

    public ClipEvents At(float time, string function, string parameter = null)
    {
        Events.Add(new ClipEvent { Time = time, Function = function, Parameter = parameter });
        return this;
    }

    void OnEnable()
    {
        elapsed = 0;
        next = 0;
    }

    void Update()
    {
        elapsed += Unscaled ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
        while (next < Events.Count && Events[next].Time <= elapsed)
        {
            ClipEvent e = Events[next++];
            SendMessage(e.Function, e.Parameter);
        }
    }
}

/// <summary>
/// The boss's animator controller: the throw clips chosen by the inner animator's Action (1 ground
/// throw, 2 air throw, 3 key or item), the arrival clip and the leaving clip chosen by the root
/// animator's Action 1. Each throw consumes its Action, as its clip returns to idle.
/// </summary>
public class BossClips : MonoBehaviour
{
    public Animator Root;
    public Animator Inner;
    public float ArriveTime = 1f;
    public float ThrowDelay = 0.3f;
    public float LeaveTime = 1.5f;
    float elapsed;
    float throwAt = -1;
    Vector3 place;
    bool placed;
    int throwing;
    bool arrived, leaving;
    float leaveAt;

    /// <summary>The clips hold the boss where it entered, whatever moves its parent.</summary>
    void LateUpdate()
    {
        if (!placed)
        {
            place = transform.position;
            placed = true;
        }
        transform.position = place;
    }

    void Update()
    {
        if (!Root.enabled || !Inner.enabled) return;
        elapsed += Time.deltaTime;
        if (!arrived && elapsed >= ArriveTime)
        {
            arrived = true;
            SendMessage("SetActiveTrue");
        }
        if (!leaving && Root.GetInteger("Action") == 1)
        {
            leaving = true;
            leaveAt = elapsed + LeaveTime;
            SendMessage("SetActiveFalse");
        }
        if (leaving)
        {
            if (elapsed >= leaveAt) SendMessage("FinishBoss");
            return;
        }
        int action = Inner.enabled ? Inner.GetInteger("Action") : 0;
        if (action != 0 && throwing == 0)
        {
            Inner.SetInteger("Action", 0);
            throwing = action;
            throwAt = elapsed + ThrowDelay;
            SendMessage(action == 1 ? "Lagad" : action == 2 ? "Partab" : "PartabKey");
        }
        if (throwing != 0 && elapsed >= throwAt)
        {
            if (throwing == 1) SendMessage("AddForce");
            if (throwing == 2) SendMessage("AddForce2");
            throwing = 0;
        }
    }
}

/// <summary>
/// The player's clips: the run clip starts the player's lines (FadeIn) when the run starts and,
/// while the player runs on foot (Ride -1, Action 0, the animator playing), sends its two footstep
/// events in turn.
/// </summary>
public class PlayerClips : MonoBehaviour
{
    public float StepTime = 0.2f;
    public float LinesFade = 2f;
    Animator anim;
    float elapsed;
    bool second;

    void Start()
    {
        anim = GetComponent<Animator>();
        SendMessage("FadeIn", LinesFade);
    }

    void Update()
    {
        if (!anim.enabled || anim.GetInteger("Ride") != -1 || anim.GetInteger("Action") != 0) return;
        elapsed += Time.deltaTime;
        if (elapsed < StepTime) return;
        elapsed = 0;
        SendMessage(second ? "PlayFootStep2" : "PlayFootStep1");
        second = !second;
    }
}
