/*
 * Collects a coin once when a Player-tagged collider touches it, through trigger Enter or Stay,
 * then destroys itself.
 */
using UnityEngine;

public class getCoin : MonoBehaviour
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
			// No pickup while Success or Fail reads 100 as an int. use stays false, so a later
			// Stay can still collect.
			if ((int)gp.Instance.Success == 100 || (int)gp.Instance.Fail == 100)
				return;
			MovementControl.Instance.CreateParticleCoin (gameObject.transform.position);
			MovementControl.Instance.AddCoin();
            use = true;
            Destroy(gameObject);
        }
    }
}
