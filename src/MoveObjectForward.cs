/*
 * Moves the object along its local forward axis at GameSpeed times SpeedFactor and destroys it
 * once its world z drops below zero. BypassPause keeps it moving while EnvironmentGenerator is
 * paused.
 */
using UnityEngine;

public class MoveObjectForward : MonoBehaviour
{
    public float SpeedFactor = 1f;
    public bool BypassPause;
    void Update()
    {
        if (BypassPause || !EnvironmentGenerator.Instance.Pause)
        {
            transform.Translate(Vector3.forward * EnvironmentGenerator.Instance.GameSpeed * Time.deltaTime * SpeedFactor);
            if (transform.position.z < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
