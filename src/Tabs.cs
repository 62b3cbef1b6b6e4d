using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tabs of the finish window. A disabled tab cannot be chosen; when it was the chosen one, the
/// first tab still enabled is chosen instead.
/// </summary>
public class Tabs : MonoBehaviour
{
    public Toggle[] TabToggles;

    public void DisableTab(int Index)
    {
        Toggle tab = GetTab(Index);
        if (tab == null)
            return;
        tab.interactable = false;
        if (!tab.isOn)
            return;
        for (int i = 0; i < TabToggles.Length; i++)
        {
            Toggle other = TabToggles[i];
            if (i != Index && other != null && other.interactable)
            {
                other.isOn = true;
                tab.isOn = false;
                return;
            }
        }
    }

    public void EnableTab(int Index)
    {
        Toggle tab = GetTab(Index);
        if (tab == null)
            return;
        tab.interactable = true;
    }

    Toggle GetTab(int Index)
    {
        if (TabToggles == null || Index < 0 || Index >= TabToggles.Length)
            return null;
        return TabToggles[Index];
    }
}
