/*
 * Runs a boss variant whose throws follow its DozdAnim animation rather than timers. Every Preiod
 * seconds, Update only writes an Action value: 1 or 2 at random, or 3 for a key throw. The public
 * methods Partab, Lagad and PartabKey spawn objects, and AddForce and AddForce2 push them; they
 * are called from outside this class. They share the groundThrow and skyThrow fields, so a spawn
 * must come before its push. DozdDialogControl plays lines on arrival, on throws and on leaving,
 * and a pause disables both animators until Revive.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossShooterDozd : MonoBehaviour
{
    #region Vars
    public static BossShooterDozd Instance;
    public GameObject[] ObsLoc1;
    public GameObject[] ObsLoc2;
    public float DelayToThrow = 0.4f;
    public GameObject Key;
    public GameObject Item;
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

    GameObject groundThrow;
    GameObject skyThrow;
    Rigidbody groundThrowBody;
    Rigidbody skyThrowBody;

    public Animator InnerAnim;
    public Animator DozdAnim;
    List<GameObject> obsGen = new List<GameObject>();
    #endregion
    #region EventMethods
    public void Awake()
    {
        Instance = this;
        // Requires DozdDialogControl.Instance to exist before this Awake runs, since it is used
        // without a null check.
        DozdDialogControl.Instance.PlayAmadan();
        DozdDialogControl.Instance.FadeIn(2);
    }
    public void OnDestroy()
    {
        Instance = null;
    }
    public void Revive()
    {
        lastThrowTime = Time.timeSinceLevelLoad;
        
        // Switches back on the animators that pausing disabled; the inner one is optional.
        if (InnerAnim != null)
            InnerAnim.enabled = true;
        // Chained assignment: enables DozdAnim, and the same true value sets Active.
        Active = DozdAnim.enabled = true;
    }
    public bool createKey;
    public void Update()
    {
        if (!Active)
        {
            return;
        }

        if (EnvironmentGenerator.Instance.Pause)
        {
            Active = false;
            if (InnerAnim != null)
            {
                InnerAnim.enabled = false;
            }
            // A disabled Animator stops advancing, which freezes the throw animation during the
            // pause.
            DozdAnim.enabled = false;

            return;
        }
        // While Success equals 100 this Animator gets Action 1 every frame, and no new Action is
        // chosen.
        if (gp.Instance.Success == 100)
        {
            GetComponent<Animator>().SetInteger("Action", 1);
            return;
        }

        if (lastThrowTime + Preiod <= Time.timeSinceLevelLoad)
        {
            lastThrowTime = Time.timeSinceLevelLoad;

            if (createKey && gp.Instance.GT == GameType.GetItem)
            {
                // createKey is cleared only when this branch runs, that is, only in the GetItem
                // game type.
                DozdAnim.SetInteger("Action", 3);
                createKey = false;
            }
            else
            {
                // Integer Random.Range(1, 3) gives 1 or 2, and that value goes straight into
                // Action.
                loc = Random.Range(1, 3);
                DozdAnim.SetInteger("Action", loc);
               
            }
        }
    }
    #endregion
    #region AnimationEvent

    /// <summary>
    /// Spawns a random ObsLoc2 obstacle with gravity off, so it hangs at Location2 until AddForce2
    /// launches it.
    /// </summary>
    public void Partab()
    {
        obsGen.Add(skyThrow = Instantiate(ObsLoc2[Random.Range(0, ObsLoc2.Length)], Location2.transform.position, Location2.transform.rotation));
        skyThrowBody = skyThrow.GetComponent<Rigidbody>();
        skyThrowBody.useGravity = false;
        DozdDialogControl.Instance.PlayPartab();
    }
    public void Lagad()
    {
        // Spawns a random ObsLoc1 obstacle at Location1, which AddForce later pushes.
        obsGen.Add(groundThrow = Instantiate(ObsLoc1[Random.Range(0, ObsLoc1.Length)], Location1.transform.position, Location1.transform.rotation));
        groundThrowBody = groundThrow.GetComponent<Rigidbody>();
        DozdDialogControl.Instance.PlayPartab();
    }

    /// <summary>
    /// Spawns a key while KeyCount exceeds currentKey, otherwise the item, with a random state of 0
    /// or 1. It updates groundThrow but leaves groundThrowBody as the last Lagad set it.
    /// </summary>
    public void PartabKey()
    {
        if (gp.Instance.KeyCount > gp.Instance.currentKey)
            groundThrow = Instantiate(Key, LocationKey.transform.position, LocationKey.transform.rotation);
        else
            groundThrow = Instantiate(Item, LocationKey.transform.position, LocationKey.transform.rotation);
        groundThrow.GetComponent<AAAnimation>().SetNewState(Random.Range(0, 2));
        DozdDialogControl.Instance.PlayPartabItem();
    }
    public void AddForce()
    {
        // groundThrowBody stays null until Lagad has run at least once.
        if (groundThrowBody != null)
            groundThrowBody.AddForce(groundThrow.transform.forward * ForceZamin, ForceMode.Impulse);
    }
    public void AddForceKey()
    {
    }
    /// <summary>
    /// skyThrowBody is null until Partab has run once, so this needs a Partab before it.
    /// </summary>
    public void AddForce2()
    {
        skyThrowBody.useGravity = true;
        skyThrowBody.AddForce(skyThrow.transform.forward * ForceAsemon, ForceMode.Impulse);
    }
    #endregion
    public void SetActiveTrue()
    {
        PlayerSoundControl.Instance.PlayCloselyBoss();
        Active = true;
    }
    /// <summary>
    /// Stops new throws and plays the leaving line, fading the dialogue out over 4.5. Unlike a
    /// pause, it leaves the animators running.
    /// </summary>
    public void SetActiveFalse()
    {
        Active = false;
        DozdDialogControl.Instance.PlayRaftan();
       DozdDialogControl.Instance.FadeOut(4.5f);
    }
    /// <summary>
    /// Lets the environment generator resume creating, then removes the boss; OnDestroy then clears
    /// Instance.
    /// </summary>
    public void FinishBoss()
    {
        EnvironmentGenerator.Instance.SetActiveCreate();
        Destroy(gameObject);
    }

}
