/*
 * Plays "water_in" and "water_out" as WaveManager's level timer passes each threshold in timeIn
 * and timeOut. Each array is walked in order, and an entry is checked only after the one before it
 * has fired. At most one entry per array fires per frame.
 */
using UnityEngine;

public class WaterWave : MonoBehaviour
{
    public float[] timeIn;
    public float[] timeOut;
    public Animator anim;
    private int indexIn;
    private int indexOut;

    private void Update()
    {
        if (WaveManager.Instance != null)
        {
            if (indexIn < timeIn.Length)
            {
                if (WaveManager.Instance.TimeCount > timeIn[indexIn])
                {
                    anim.Play("water_in");
                    indexIn++;
                }
            }

            if(indexOut < timeOut.Length)
            {
                if(WaveManager.Instance.TimeCount > timeOut[indexOut])
                {
                    anim.Play("water_out");
                    indexOut++;
                }
            }
        }
    }
}
