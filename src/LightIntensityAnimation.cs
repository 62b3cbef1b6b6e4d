using UnityEngine;

public class LightIntensityAnimation : MonoBehaviour
{
    Light l;
    public float Delay;
    public float Speed;
    bool action;
    // Use this for initialization
    void Start()
    {
        l=GetComponent<Light>();
        Invoke("Action", Delay);
    }

    // Update is called once per frame
    void Update()
    {
        if (!action)
            return;

      // Each frame removes the fraction Speed*deltaTime, so intensity only approaches 0. For
      // example, Speed 2 at 60 fps removes about 3.3% per frame.
      l.intensity= Mathf.Lerp(l.intensity,0, Speed * Time.deltaTime);
    }

    void Action()
    {
        action = true;
    }
}
