/*
 * Runs a boss that, while Active, throws something every Preiod seconds of level time. In the
 * GetItem game type with createKey set, it throws a key or item from LocationKey; otherwise it
 * throws a random obstacle from one of two launch points. Each throw is spawned at once and pushed
 * with an impulse DelayToThrow seconds later through Invoke, so the spawn and the push share the
 * groundThrow and skyThrow fields. A pause of the environment generator switches the boss off
 * until Revive or SetActiveTrue turns it back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossShooter : MonoBehaviour
{
    #region Vars
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the last boss that awoke.
    /// </summary>
    public static BossShooter Instance;
    public GameObject[] ObsLoc1;
    public GameObject[] ObsLoc2;
    public float DelayToThrow = 0.4f;
    public GameObject Key;
    public GameObject Item;
    /// <summary>
    /// Impulse for ground obstacles and for keys or items; ForceAsemon below is the impulse for
    /// obstacles thrown from Location2.
    /// </summary>
    public float ForceZamin = 8;
    public float ForceAsemon = 25;
    private int loc = -1;

    public GameObject Location1;
    public GameObject Location2;
    public GameObject LocationKey;
    public List<float> Keys;

    public float Preiod;
    public bool Active;
    float lastThrowTime;

    /// <summary>
    /// Latest throws, kept so the delayed push methods can find their object; a new throw of the
    /// same kind before the delay ends replaces the one that gets pushed.
    /// </summary>
    GameObject groundThrow;
    GameObject skyThrow;
    Rigidbody groundThrowBody;
    Rigidbody skyThrowBody;

    public Animator InnerAnim;
    List<GameObject> obsGen = new List<GameObject>();
    #endregion
    #region EventMethods
    public void Awake()
    {
        Instance = this;
    }
    public void OnDestroy()
    {
        Instance = null;
    }
    public void Revive()
    {
        // Restarting the clock makes the first throw after reviving come a full Preiod later, not
        // at once.
        lastThrowTime = Time.timeSinceLevelLoad;
        Active = true;
        
        if (InnerAnim != null)
        {
            InnerAnim.SetInteger("Action", 0);
        }
    }
    /// <summary>
    /// Set from outside to make the next due throw a key or item; it is cleared only when that
    /// throw happens in the GetItem game type.
    /// </summary>
    public bool createKey;
    public void Update()
    {
        if (!Active)
        {
            return;
        }

        if (EnvironmentGenerator.Instance.Pause)
        {
            // The boss stays off after the pause ends until Revive or SetActiveTrue is called.
            Active = false;
            if (InnerAnim != null)
            {
                InnerAnim.SetInteger("Action", 1);
            }

            return;
        }
        if (gp.Instance.Success == 100)
        {
            GetComponent<Animator>().SetInteger("Action", 1);
            return;
        }

        // Example: with Preiod 2 and the last throw at 10 s, the next throw happens on the first
        // frame at or after 12 s.
        if (lastThrowTime + Preiod <= Time.timeSinceLevelLoad)
        {
            lastThrowTime = Time.timeSinceLevelLoad;

            if (createKey && gp.Instance.GT == GameType.GetItem)
            {
                if (gp.Instance.KeyCount > gp.Instance.currentKey)
                    groundThrow = Instantiate(Key, LocationKey.transform.position, LocationKey.transform.rotation);
                else
                    groundThrow = Instantiate(Item, LocationKey.transform.position, LocationKey.transform.rotation);
                groundThrow.GetComponent<AAAnimation>().SetNewState(Random.Range(0, 2));
                groundThrowBody = groundThrow.GetComponent<Rigidbody>();
                Invoke("AddForceKey", DelayToThrow);
                createKey = false;
            }
            else
            {
                // Integer Random.Range excludes its upper bound, so loc is 1 or 2 and the default
                // branch is not reached.
                loc = Random.Range(1, 3);
                switch (loc)
                {
                        
                    case 1:
                        obsGen.Add (groundThrow = Instantiate(ObsLoc1[Random.Range(0, ObsLoc1.Length)], Location1.transform.position, Location1.transform.rotation));
                        groundThrowBody = groundThrow.GetComponent<Rigidbody>();
                        Invoke("AddForce", DelayToThrow);
                        break;
                    case 2:
                        obsGen.Add (skyThrow = Instantiate(ObsLoc2[Random.Range(0, ObsLoc2.Length)], Location2.transform.position, Location2.transform.rotation));
                        skyThrowBody = skyThrow.GetComponent<Rigidbody>();
                        // Gravity stays off until AddForce2 runs, so the obstacle hangs at
                        // Location2 during the delay.
                        skyThrowBody.useGravity = false;
                        Invoke("AddForce2", DelayToThrow);
                        break;
                    default:
                        break;
                }
            }
        }
    }
    #endregion
    #region AnimationEvent
    #endregion
    /// <summary>
    /// Invoke calls the push methods by their string names, so renaming them silently stops the
    /// throws.
    /// </summary>
    private void AddForce()
    {
        groundThrowBody.AddForce(groundThrow.transform.forward * ForceZamin, ForceMode.Impulse);
    }
    private void AddForceKey()
    {
        groundThrowBody.AddForce(groundThrow.transform.forward * ForceZamin, ForceMode.Impulse);
    }
    private void AddForce2()
    {
        skyThrowBody.useGravity = true;
        skyThrowBody.AddForce(skyThrow.transform.forward * ForceAsemon, ForceMode.Impulse);
    }
    public void SetActiveTrue()
    {
        PlayerSoundControl.Instance.PlayCloselyBoss();
        Active = true;
    }
    public void SetActiveFalse()
    {
        Active = false;
    }
    public void FinishBoss()
    {
        EnvironmentGenerator.Instance.SetActiveCreate();
        Destroy(gameObject);
    }

}
