using UnityEngine;

/// <summary>
/// The blob shadow: it stays on the ground under Target (Target's x, its own y and z). While
/// ByPass is set it stops following.
/// </summary>
public class ShadowControl : MonoBehaviour
{
    public static ShadowControl Instance;
    public GameObject Target;
    public bool ByPass;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!ByPass)
            SetShadowPosition();
    }

    /// <summary>
    /// Moves the shadow under Target at once, ByPass or not.
    /// </summary>
    public void SetShadowPosition()
    {
        Vector3 p = transform.position;
        transform.position = new Vector3(Target.transform.position.x, p.y, p.z);
    }
}
