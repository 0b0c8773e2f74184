/*
 * Hides this object on the first frame WaveManager exists and reports IsStart; once inactive, its
 * Update stops running.
 */
using UnityEngine;

public class CheckStart : MonoBehaviour
{
    void Update ()
    {
        if (WaveManager.Instance != null)
        {
            if (WaveManager.Instance.IsStart)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
