using UnityEngine;

public class CheckBuild : MonoBehaviour
{
    SpriteRenderer spr;
    // Use this for initialization
    void Start ()
    {
        spr = GetComponent<SpriteRenderer>();
        CoinManager.GetInstance().OnCoinChanged += CoinManager_instance_OnCoinChanged;
        CoinManager_instance_OnCoinChanged();
    }

    /// <summary>
    /// Hides the build marker while coins are below 250 during a level, and shows it again at 250.
    /// </summary>
    void CoinManager_instance_OnCoinChanged()
    {
        if (WaveManager.Instance != null)
        {
            gameObject.SetActive(CoinManager.instance.Coin >= 250);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // The sprite is visible only while a WaveManager exists and is enabled.
        spr.enabled = WaveManager.Instance != null && WaveManager.Instance.enabled;
    }
}
