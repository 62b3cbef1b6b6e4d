/*
 * Every TimeDelayToReactivate seconds, switches this object off and on again, which reruns its
 * OnDisable and OnEnable handlers.
 */
using UnityEngine;

public class DemoReactivator : MonoBehaviour
{
    public float TimeDelayToReactivate = 3;

    // Use this for initialization
    void Start()
    {

        InvokeRepeating("Reactivate", TimeDelayToReactivate, TimeDelayToReactivate);
    }

    void Reactivate()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
