/*
 * Tutorial popup that fades and scales in on Start. OnNext steps through the tuts pages, and
 * OnClose hides it and spawns the hero.
 */
using UnityEngine;

public class Map1Tutorial : MonoBehaviour {

	public CanvasGroup popup;
	public GameObject[] tuts;

	int step;

	void Start() {
		popup.gameObject.SetActive(true);
		LeanTween.scale(popup.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.3f);
		LeanTween.value(0, 1, 0.3f). setOnUpdate((float value) => {
			popup.alpha = value;
		});
	}

	public void OnNext() {
		// Stops at the last page, so step never indexes past the array.
		if (step == tuts.Length - 1) return;
		step++;
		tuts[step - 1].SetActive(false);
		tuts[step].SetActive(true);
	}

	public void OnClose() {
		gameObject.SetActive(false);
		GameManager.instance.SpawnHero();
	}
}
