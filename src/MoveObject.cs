/*
 * While EnvironmentGenerator is not paused, slides the object along its local negative x axis at
 * GameSpeed times SpeedFactor, destroying it once its world x drops below zero.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    public float SpeedFactor = 1f;
    void Update()
    {
        if (!EnvironmentGenerator.Instance.Pause)
        {
            transform.Translate(Vector3.right * -1 * EnvironmentGenerator.Instance.GameSpeed * Time.deltaTime * SpeedFactor);
            if (transform.position.x < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
