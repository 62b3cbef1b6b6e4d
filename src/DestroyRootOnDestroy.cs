/*
 * Destroying this object also destroys the object assigned to Root.
 */
using UnityEngine;

public class DestroyRootOnDestroy : MonoBehaviour
{
    public GameObject Root;

    public void OnDestroy()
    {
        Destroy(Root);
    }
}
