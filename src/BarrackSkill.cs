using UnityEngine;

/// <summary>
/// A skill button's cooldown; timeLeft runs down, and an early wave start shortens it.
/// </summary>
public class BarrackSkill : MonoBehaviour
{
    public float timeLeft;

    void Update()
    {
        timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
    }

    public void DecreaseTime(float time)
    {
        timeLeft = Mathf.Max(0, timeLeft - time);
    }
}
