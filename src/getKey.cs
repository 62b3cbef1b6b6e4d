/*
 * Key pickup. The first trigger contact from a Player-tagged collider spawns a key particle, calls
 * gp.Instance.GetKey and destroys the object. use blocks repeat contacts before destruction takes
 * effect.
 */
using UnityEngine;

public class getKey : MonoBehaviour
{
    private bool use;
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
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            MovementControl.Instance.CreateParticleKey(gameObject.transform.position);
            gp.Instance.GetKey();
            use = true;
            Destroy(transform.gameObject);
        }
    }
}
