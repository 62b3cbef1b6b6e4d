using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tabs of the finish window. A disabled tab cannot be chosen.
/// </summary>
public class Tabs : MonoBehaviour
{
    public Toggle[] TabToggles;

    public void DisableTab(int Index)
    {
        TabToggles[Index].interactable = false;
    }

    public void EnableTab(int Index)
    {
        TabToggles[Index].interactable = true;
    }
}
