using UnityEngine;

public class HeroRoom : MonoBehaviour
{

    public Animator anim;
    protected string label = "hero room";
    // Use this for initialization
    void Start()
    {
        // Kept active briefly at startup, then hidden after 0.5 s unless it is the open popup.
        Invoke("Hide", 0.5f);
    }

    void Hide()
    {
        if (MapController.instance.popup != gameObject)
            gameObject.SetActive(false);
    }

    public void Active()
    {
        MapController.instance.popup = gameObject;
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        anim.Play("play", 0, 0);
        Constant.LogAnalytics("Saga", "select", label, 0);
        SoundManager.PlaySound("touch");
    }

    public void Deactive()
    {
        if (MapController.instance.popup == gameObject)
        {
            MapController.instance.popup = null;
        }
        gameObject.SetActive(false);
        // Moved 3000 units right as well as disabled so it stays off-screen.
        transform.localPosition = Vector3.right * 3000;
        SoundManager.PlaySound("touch");
    }
}
