/*
 * Destroying this object also destroys its parent, if it has one.
 */
using UnityEngine;

public class DestroyParentOnDestroy : MonoBehaviour
{
    public void OnDestroy()
    {
        if (transform.parent != null)
            Destroy(transform.parent.gameObject);
    }
}
