/*
 * Moves a projectile along its forward axis at Speed units per second; touching an Obstacle-tagged
 * collider lowers that obstacle's health once and destroys the projectile.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour
{
    public float Speed;
    bool use;
    void Update()
    {
        transform.Translate(transform.forward * Speed * Time.deltaTime, Space.World);
    }
    public void Start()
    {
    }
    public void OnTriggerEnter(Collider other)
    {
        Process(other);
    }
    public void OnTriggerStay(Collider other)
    {
        Process(other);
    }
    void Process(Collider other)
    {
        if (use)
            return;
        if (other.CompareTag("Obstacle"))
        {
            ObstaclesControl obs = other.gameObject.GetComponent<ObstaclesControl>();
            obs.DecHealth();
            // Destroy takes effect only at frame end, so this flag blocks a second hit in the
            // meantime.
            use = true;
            Destroy(gameObject);
        }
    }
}
