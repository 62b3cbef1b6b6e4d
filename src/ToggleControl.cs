/*
 * Turns a Toggle's value into two events, invoking OnChecked or OnUnchecked on each change, and
 * fires the matching one once in Awake so listeners start in step with the initial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleControl : MonoBehaviour
{
    private Toggle tg;
    public UnityEngine.Events.UnityEvent OnChecked;
    public UnityEngine.Events.UnityEvent OnUnchecked;

    public void Awake()
    {
        tg = GetComponent<Toggle>();

        tg.onValueChanged.AddListener((v) => change(v));
        if (tg.isOn)
        {
            OnChecked.Invoke();
        }
        else
        {
            OnUnchecked.Invoke();
        }
    }

    void change(bool v)
    {
        if (v)
        {
            OnChecked.Invoke();
        }
        else
        {
            OnUnchecked.Invoke();
        }
    }
}
