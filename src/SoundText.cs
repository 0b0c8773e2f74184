using UnityEngine;

/// <summary>
/// Comic hit word: plays the clip named after its TEXT, then despawns into "Effects".
/// </summary>
public class SoundText : MonoBehaviour
{
    public enum TEXT { MISS, KEEE, ZEEE, SHOCK, MAX }

    public Animator anim;

    /// <summary>
    /// MAX shows nothing.
    /// </summary>
    public void Init(TEXT type, Vector3 position)
    {
        transform.position = position;
        if (type == TEXT.MAX)
        {
            Deactive();
            return;
        }
        anim.Play(type.ToString(), 0, 0);
        Invoke("Deactive", 1f);
    }

    void Deactive()
    {
        MyPool.DespawnObj("Effects", transform);
    }
}
