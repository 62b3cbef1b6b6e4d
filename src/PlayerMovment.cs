/*
 * On hitting Ground or Obstacle, it tells MovementControl the player has landed and sets Ride to
 * -1. On touching a Bonus trigger, it removes the bonus and passes on its ride index.
 */
using UnityEngine;

public class PlayerMovment : MonoBehaviour
{
    Animator anim;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground")
            || collision.gameObject.CompareTag("Obstacle")
            )
        {
            MovementControl.Instance.OnGround();
            anim.SetInteger("Ride", -1);

        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bonus"))
        {
            // The ride index is read first, and Destroy takes effect only at the end of the frame,
            // so sr is still usable below.
            setRide sr = other.GetComponent<setRide>();
            Destroy(other.gameObject);
            MovementControl.Instance.SetRide(sr.IndexOfRide);
           
        }
    }
}
