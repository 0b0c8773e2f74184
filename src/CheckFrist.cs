/*
 * Keeps this object active only when MapController's current_level is 1, checked once at Start.
 */
using UnityEngine;

public class CheckFrist : MonoBehaviour
{

    void Start ()
    {
        gameObject.SetActive(MapController.instance.current_level == 1);
    }
}
