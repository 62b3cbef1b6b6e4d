/*
 * Calls MovementControl.Instance.Die with this object on the first Player-tagged trigger contact.
 * use makes it ignore every later contact.
 */
using UnityEngine;


public class obsCollision : MonoBehaviour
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
            use = true;
            MovementControl.Instance.Die(gameObject);
        }
    }
}
