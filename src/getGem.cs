using UnityEngine;

/// <summary>
/// On the gem prefab (BonusGem): picked up once by the player, like getCoin.
/// </summary>
public class getGem : MonoBehaviour
{
    private bool use;

    /// <summary>
    /// Enter and Stay both call Process, so a pickup is not missed.
    /// </summary>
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
            // Gems are ignored once Success or Fail reaches 100.
            if ((int)gp.Instance.Success == 100 || (int)gp.Instance.Fail == 100)
                return;
            MovementControl.Instance.CreateParticleGem(gameObject.transform.position);
            MovementControl.Instance.AddGem();
            // Destroy is deferred to the end of the frame, so this flag stops a second Stay call
            // from adding another gem.
            use = true;
            Destroy(gameObject);
        }
    }
}
