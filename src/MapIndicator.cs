/*
 * Wave-start indicator kept inside the camera's vertical view. Active(float) shows it with a fill
 * that grows over the given time and hides it when full; Active() shows it with no timer.
 * StartWave hides it and starts the next wave on WaveManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapIndicator : MonoBehaviour {
	public Image progress;
	public float distance = 0.4f;

	private float timeCount;
	private float waitTime;

	private bool isLoading = false;
	private bool isStart = false;

	Animator anim;

	Vector3 originalPosition;
	Camera mainCam;

	// Awake, not Start: an indicator first shown by Active(float) plays its animator at once.
	void Awake() {
		anim = GetComponent<Animator>();

		originalPosition = transform.position;
		mainCam = Camera.main;

	}

	public void Active(float timeDisplay) {
		isStart = false;

		// If the indicator is already showing, only isStart is cleared, so an untimed indicator
		// resumes its old countdown.
		if (gameObject.activeInHierarchy)
			return;

		waitTime = timeDisplay;

		timeCount = waitTime;
		progress.fillAmount = 0f;

		gameObject.SetActive(true);

		isLoading = false;

		anim.Play("IndicatorOpen");
	}

	public void Active() {
		progress.fillAmount = 0f;
		gameObject.SetActive(true);
		isStart = true;

		LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
		});
	}

	public void StartWave() {
		if (isLoading)
			return;

		Disable();
		WaveManager.Instance.StartWave();
	}

	public void Update() {
		// If the original y lies beyond the top or bottom edge minus distance, the indicator is
		// pinned just inside that edge; otherwise it returns to its start.
		if (originalPosition.y > mainCam.transform.position.y + mainCam.orthographicSize - distance) {
			transform.position = new Vector3(transform.position.x, mainCam.transform.position.y + mainCam.orthographicSize - distance, 0);
		}
		else if (originalPosition.y < mainCam.transform.position.y - mainCam.orthographicSize + distance) {
			transform.position = new Vector3(transform.position.x, mainCam.transform.position.y - mainCam.orthographicSize + distance, 0);

		}
		else {
			transform.position = originalPosition;
		}

		if (isLoading || isStart) {
			return;
		}

		if (timeCount > 0) {
			timeCount -= Time.deltaTime;

			// With waitTime 10 and 4 s left, the fill is 1 - 0.4 = 0.6.
			progress.fillAmount = 1f - Mathf.Max(0f, timeCount / waitTime);
		}
		else {
			progress.fillAmount = 1f;
			Disable();
		}
	}

	public void Disable() {
		isLoading = true;
		Hide();
	}

	void Hide() {
		gameObject.SetActive(false);
		isLoading = false;
	}
}
