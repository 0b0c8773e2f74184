/*
 * Keeps listEnemy in step with the enemies whose colliders overlap this 2D trigger; TowerBase
 * attacks only while the list is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tower's range trigger; listEnemy holds the enemies inside it.
/// </summary>
public class TowerRange : MonoBehaviour
{
    public List<EnemyBase> listEnemy = new List<EnemyBase>();

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyBase enemy = col.GetComponent<EnemyBase>();
        // The Contains check stops a second entering collider on the same enemy from adding it
        // twice.
        if (enemy != null && !listEnemy.Contains(enemy))
        {
            listEnemy.Add(enemy);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        EnemyBase enemy = col.GetComponent<EnemyBase>();
        if (enemy != null)
        {
            listEnemy.Remove(enemy);
        }
    }
}
