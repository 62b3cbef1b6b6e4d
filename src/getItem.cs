/*
 * An item pickup. On first Player contact it spawns a particle, calls gp.Instance.GetItem,
 * registers itself with EnvironmentGenerator, disables MoveObjectForward and sets animation state
 * 2. Three seconds later Update starts raising the lens flare.
 */
using UnityEngine;

public class getItem : MonoBehaviour
{
    private bool use;
    public LensFlare Lense;
    bool ActiveLense;
    bool call;
    public float Speed=1.5f;

    private void Update()
    {
        if (!ActiveLense)
            return;
        // Lerp toward 10 only nears 10, so the trigger point is 7. At Speed 1.5 and 60 fps each
        // frame closes 2.5% of the gap.
        Lense.brightness = Mathf.Lerp(Lense.brightness, 10f, Time.deltaTime*Speed);
        // call makes MovementControl.Success fire only once, even while brightness stays above 7.
        if (Lense.brightness >= 7f&&!call)
        {
            call = true;
            MovementControl.Instance.Success();
        }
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
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            MovementControl.Instance.CreateParticleKey(gameObject.transform.position);
            gp.Instance.GetItem();
            EnvironmentGenerator.Instance.ItemGet = this;
            use = true;
            Invoke("SetLF", 3.0f);
            GetComponent<MoveObjectForward>().enabled=false;
            GetComponent<AAAnimation>().SetNewState(2);
        }
    }
    void SetLF()
    {
        ActiveLense = true;
    }
}
