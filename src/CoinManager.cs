using UnityEngine;

/// <summary>
/// Coins of the battle, and gems: Gem is every gem owned (saved), GemGame the gems won in this battle.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;

    public delegate void SomeVoidFunction();
    public event SomeVoidFunction OnCoinChanged;

    [SerializeField]
    int coin;

    int gemGame;

    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            if (OnCoinChanged != null)
            {
                OnCoinChanged();
            }
        }
    }

    public int Gem
    {
        get { return Constant.GetIntPref("gem", 0); }
        set { Constant.SetIntPref("gem", value); }
    }

    public int GemGame
    {
        get { return gemGame; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The scene's CoinManager, made on the spot where the scene has none (the map's shop).
    /// </summary>
    public static CoinManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("CoinManager").AddComponent<CoinManager>();
        }
        return instance;
    }

    public void AddGem(int n)
    {
        gemGame += n;
        Gem += n;
    }
}
