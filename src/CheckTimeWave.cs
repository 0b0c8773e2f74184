/*
 * Shows WaveManager.TimeCount and the gem count every frame, and toggles pause with the P key. The
 * first press saves the current timeScale and sets it to 0; the next press restores the saved
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckTimeWave : MonoBehaviour {

    public Text displayTimeWave;
    public Text gemDisplay;
    private bool stopCheckTIme;
    private float saveTImeScale = 0;

    public void Update () 
    {
        displayTimeWave.text = WaveManager.Instance.TimeCount.ToString();
        gemDisplay.text = "Gem: " + CoinManager.instance.Gem.ToString();
		
		if (Input.GetKeyDown(KeyCode.P))
        {
            if (stopCheckTIme == false)
            {
                stopCheckTIme = true;
                // Saving the scale lets a previous speed, such as 2, come back rather than
                // resetting to 1.
                saveTImeScale = Time.timeScale;
                Time.timeScale = 0;
            }
            else if (stopCheckTIme == true)
            {
                stopCheckTIme = false;
                Time.timeScale = saveTImeScale;
            }
        }
    }
}
