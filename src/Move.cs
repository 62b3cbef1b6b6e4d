/*
 * Moves its object along its own forward axis at Speed units per second each frame, or backward
 * along it when MirrorMove is set.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public bool MirrorMove;
    public float Speed = 1;
    void Update()
    {
        if (MirrorMove)
        {

            transform.Translate(Vector3.forward * -1 * Speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.forward * 1 * Speed * Time.deltaTime);
        }
    }
}
