using UnityEngine;

/// <summary>
/// A tower slot on a battle map. A tap selects it and shows its build menu.
/// </summary>
public class SlotController : MonoBehaviour
{
    public GameObject menu;

    public void OnClick()
    {
        GameManager.instance.ChangeSelectedUI(gameObject);
        menu.SetActive(true);
        SoundManager.PlaySound("touch");
    }

    public void Deselect()
    {
        menu.SetActive(false);
    }
}
