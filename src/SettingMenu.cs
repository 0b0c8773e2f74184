/*
 * Shows a settings popup whose toggle animation follows the game mode stored in Constant. While
 * shown, it registers itself as MapController's current popup.
 */
using UnityEngine;

public class SettingMenu : MonoBehaviour {
    int gameMode;
    public Animator gameModeAnim;
    private void Start () {
	
	}
    void OnEnable()
    {
        gameMode = Constant.GetGameMode();
        if (gameMode == 1)
        {
            // Normalized time 1 jumps straight to the clip's last frame, so the toggle shows its
            // saved state without animating when the menu opens.
            gameModeAnim.Play("TurnOn", 0, 1);
        }
        else
        {
            gameModeAnim.Play("TurnOff", 0, 1);
        }
    }

    public void SwitchGameMode()
    {
        gameMode = Constant.SwitchGameMode();
        if (gameMode == 1)
        {
            gameModeAnim.Play("TurnOn", 0, 1);
        }
        else
        {
            gameModeAnim.Play("TurnOff", 0, 1);
        }
    }
    public void Active()
    {
        MapController.instance.popup = gameObject;
        gameObject.SetActive(true);
    }

    public void Deactive()
    {
        // The popup slot is cleared only if this menu still owns it, so a popup registered by
        // another menu is kept.
        if (MapController.instance.popup == gameObject)
        {
            MapController.instance.popup = null;
        }
        gameObject.SetActive(false);
    }
}
