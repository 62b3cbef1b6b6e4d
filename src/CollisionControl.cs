/*
 * Reports contact with any object tagged Ground or Obstacle to MovementControl's shared instance
 * as a landing.
 */
using UnityEngine;

public class CollisionControl : MonoBehaviour
{
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Obstacle")
        {
            MovementControl.Instance.OnGround();
        }
    }
}
