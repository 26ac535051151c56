/*
 * Deals katana damage to enemies the blade's trigger touches, at most once per enemy per swing. It
 * reads the isSwinging flag of the KatanaSwing on the same GameObject. While a swing is active,
 * both the enter and the stay callbacks damage each newly met EnemyHealth. Once isSwinging goes
 * false, Update empties the per-swing set so the next swing can hit the same enemies again.
 */
using System.Collections.Generic;
using UnityEngine;

public class KatanaDamage : MonoBehaviour
{
    public int damage = 10;
    private KatanaSwing katanaSwing;
    private EnemyHealth enemyHealth;
    /// <summary>
    /// Holds the enemies already damaged during the current swing. Add returns false for a repeat,
    /// and that blocks a second hit.
    /// </summary>
    private HashSet<EnemyHealth> hitThisSwing = new HashSet<EnemyHealth>();

    void Start()
    {
        katanaSwing = GetComponent<KatanaSwing>();
    }

    void Update()
    {
        if (katanaSwing != null && !katanaSwing.isSwinging)
        {
            // Runs every frame between swings, so the set is always empty when a new swing begins.
            hitThisSwing.Clear();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else
        {
            return;
        }
        
        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null && hitThisSwing.Add(enemyHealth))
        {
            enemyHealth.TakeDamage(damage);
        }
    }

    /// <summary>
    /// Stay is checked as well, so an enemy that was already inside the trigger when the swing
    /// started is still hit once.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else
        {
            return;
        }

        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null && hitThisSwing.Add(enemyHealth))
        {
            enemyHealth.TakeDamage(damage);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemyHealth = null;
        }
    }
}
