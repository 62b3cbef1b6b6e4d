/*
 * Lets animation events trigger UnityEvents set up in the Inspector by name, then notifies any
 * code subscribed to the C# event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[Serializable]
public class EventAnimationEvents
{
    public string Name;
    public UnityEvent Events;
}

public class AnimationEvents : MonoBehaviour
{
    public delegate void ExecuteAnimationEvent(string Param);

    public event ExecuteAnimationEvent OnExecuteAnimationEvent;

    public List<EventAnimationEvents> Events;

    /// <summary>
    /// Every entry whose Name equals Param fires, so duplicate names all run; with no match only
    /// the C# event is raised.
    /// </summary>
    public void Execute(string Param)
    {
        foreach (EventAnimationEvents e in Events)
        {
            if (e.Name == Param)
            {
                e.Events.Invoke();
            }
        }
        
        if(OnExecuteAnimationEvent != null)
            OnExecuteAnimationEvent(Param);
    }
}
