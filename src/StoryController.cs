/*
 * Continue passes "MapSelect" to LoadingController's Close and plays the touch sound.
 */
using UnityEngine;

public class StoryController : MonoBehaviour
{
    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void OnContinue()
    {
        LoadingController.instance.Close("MapSelect");
        SoundManager.PlaySound("touch");
    }
}
