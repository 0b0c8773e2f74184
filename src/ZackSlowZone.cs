/*
 * A trigger area that slows each enemy entering it. Five seconds after Init it cancels the slow on
 * all tracked enemies, disables its collider and clears its list. listEnemy records who was slowed
 * so that leaving the area or expiry can undo it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZackSlowZone : MonoBehaviour
{
    public List<EnemyBase> listEnemy;
    public ParticleSystem eff;

    float value;

    private void Start()
    {
        listEnemy = new List<EnemyBase>();
    }

    public void Init(float percent)
    {
        value = percent;
        GetComponent<Collider2D>().enabled = true;
        eff.Play();
        // Calling Init again before this fires schedules another Deactive.
        Invoke("Deactive", 5);
    }

    void Deactive()
    {
        for (int i = 0; i < listEnemy.Count; i++)
        {
            listEnemy[i].CancelSlow();
        }
        GetComponent<Collider2D>().enabled = false;
        eff.Stop();
        listEnemy.Clear();
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {
        EnemyBase body = col.GetComponent<EnemyBase>();
        if (body != null)
        {
            // The slow applied is the value from the most recent Init.
            body.InitSlow(value);
            listEnemy.Add(body);
        }
    }

    protected void OnTriggerExit2D(Collider2D col)
    {
        EnemyBase body = col.GetComponent<EnemyBase>();
        if (body != null && listEnemy.Contains(body))
        {
            body.CancelSlow();
            listEnemy.Remove(body);
        }
    }
}
