/*
 * Tracks a ride's health and drives the shield UI on MovementControl's shared instance. Health is
 * stored as a random base plus points scaled by 1/100, and the Health property converts it back to
 * whole points. DecHealth and IncHealth change it by one point, and Update restores one point
 * after ReshieldTime when ReShield is on.
 */
using System;
using UnityEngine;

public class BaseRideControl : MonoBehaviour
{
    protected float health, baseHealth;

    public bool ReShield;
    public int InitializeHealth = 1;
    public float ReshieldTime = 3f;

    float reshieldStart;
    public int Health
    {
        get
        {
            // Example: with InitializeHealth 3, health is base + 0.03, and (0.03 * 100) rounds to
            // 3. Round turns the inexact float difference into a whole count.
            return (int)Math.Round((health - baseHealth) * 100);
        }
    }

    public virtual void Awake()
    {
        baseHealth = UnityEngine.Random.Range(1000f, 10000f);
        health = InitializeHealth / 100f + baseHealth;

        if (InitializeHealth > 1)
        {
            MovementControl.Instance.Shield.gameObject.SetActive(true);
            MovementControl.Instance.Shield.Value = 100;
            MovementControl.Instance.ReShield.fillAmount = 1;
        }
    }

    public virtual void Update()
    {
        if (ReShield && Health < InitializeHealth)
        {
            // The fill rises from 0 to 1 over ReshieldTime after the last health change. Once that
            // time passes, IncHealth restores one point and restarts the timer.
            MovementControl.Instance.ReShield.fillAmount = Library.Percent(Time.timeSinceLevelLoad - reshieldStart, ReshieldTime, 1);
            if (reshieldStart + ReshieldTime < Time.timeSinceLevelLoad)
            {
                IncHealth();
            }
        }
    }

    public void DecHealth()
    {
        health -= 0.01f;
        reshieldStart = Time.timeSinceLevelLoad;
        if (InitializeHealth > 1)
        {
            MovementControl.Instance.Shield.Value = Library.Percent(Health, InitializeHealth);
            if (ReShield)
            {
                MovementControl.Instance.ReShield.fillAmount = 0;
            }
        }

        if (InitializeHealth > 1 && Health <= 0)
        {
            MovementControl.Instance.Shield.gameObject.SetActive(false);
            MovementControl.Instance.Reload.gameObject.SetActive(false);
        }
    }

    public void IncHealth()
    {
        health += 0.01f;
        reshieldStart = Time.timeSinceLevelLoad;
        MovementControl.Instance.Shield.Value = Library.Percent(Health, InitializeHealth);
    }
}
