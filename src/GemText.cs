/*
 * A floating "+N" gem label that plays its show animation, moves under the game canvas, and
 * returns itself to the "Effects" pool after 1.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemText : MonoBehaviour
{

    public Text gemText;
    public Animator anim;
    public void Init(int gems)
    {
        gemText.text = "+"+gems;
        anim.Play("GemShow", 0, 0);
        Invoke("Deactive", 1.5f);
        transform.SetParent(GameManager.instance.canvasUI);
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public void Deactive()
    {
        MyPool.DespawnObj("Effects", transform);
    }
}
