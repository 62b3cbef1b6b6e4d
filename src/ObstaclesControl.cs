using UnityEngine;

public class ObstaclesControl : MonoBehaviour 
{

	
	protected float health;
	protected float baseHealth;
    public int InitializeHealth = 1;
    private Collider[] c;

    public int Health
    {
        // Health is the hidden float minus the random offset, scaled by 100 and rounded; e.g.
        // InitializeHealth 3 gives 0.03 above baseHealth, so Health reads 3.
        get { return (int)System.Math.Round((health - baseHealth) * 100); }
    }


    public float Lenght = 1f;

	// Use this for initialization
	public virtual void  Awake ()
	{
        // A random offset hides the real value in memory; only the difference from baseHealth
        // counts.
        baseHealth = Random.Range(1000f, 10000f);
        health = InitializeHealth / 100f + baseHealth;
        c = GetComponents<Collider>();
    }
	
	public void DecHealth()
	{
		// Each hit takes 0.01, which is one unit of Health.
		health -= 0.01f;

		if(Health <= 0)
		{
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// This only disables the colliders, leaving the object alive, unlike the engine Destroy call
    /// in DecHealth.
    /// </summary>
    public void Destroy()
    {
        foreach (Collider coll in c)
        {
            coll.enabled = false;
        }
    }


};
