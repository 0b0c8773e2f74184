/*
 * Shows a popup announcing an unlocked tower. On Start it scales the panel up and fades it in over
 * 0.3 seconds, then takes the icon from the WikiImages atlas and the texts from localization keys
 * built from type and level. OnClose hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockTowerPopup : MonoBehaviour {
	public CanvasGroup popup;
	public Image icon;
	public Text title;
	public Text des1;
	public Text des2;

	public Constant.TOWER_TYPE type;
	public int level;

    int step;

	// Use this for initialization
	void Start () {
		LeanTween.scale (popup.GetComponent<RectTransform> (), new Vector3 (1, 1, 1), .3f);
		LeanTween.value (0, 1, .3f).setOnUpdate ((float value) => {
			popup.alpha = value;
		});
		// type and level must be set before Start, since together they form the sprite name and
		// every key.
		icon.sprite = Resources.Load<UnityEngine.U2D.SpriteAtlas> ("WikiImages").GetSprite (type + "" + level);
		title.text = CustomLocalization.Get("unlocked") + " " + CustomLocalization.Get(type + "" + level + "_title");
		des1.text = CustomLocalization.Get(type + "" + level + "_des");
		des2.text = " " + CustomLocalization.Get(type + "" + level + "_des1");
	}
	
	public void OnClose () {
		gameObject.SetActive (false);
	}
}
