/*
 * Scene transition helper. Close plays "close" and records the target scene, and OnClosed then
 * loads the "Loading" scene. There, Start begins an async load of the recorded scene with
 * activation held back. Update activates it once progress reaches 0.9 and more than 3 s have
 * passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {
	public static LoadingController instance;
	public Animator anim;
	public static string targetScene;
	private AsyncOperation async;
    private float timeCount = 0;

	public void Awake() {
		instance = this;
	}

	void Start() {
		if (Application.loadedLevelName == "Loading") {
			anim.Play("loading");

            if (targetScene != string.Empty)
            {
                StartCoroutine("StartLoad");
            }
        }
		else if (Application.loadedLevelName != "Menu") { //other scene load
			anim.Play("open");
		}

	}

	IEnumerator StartLoad() {
		async = SceneManager.LoadSceneAsync(targetScene);
		// With activation off, Unity reports progress only up to 0.9, which is why Update tests
		// against 0.9.
		async.allowSceneActivation = false;
		yield return async;

	}
    
    void Update() {
		if (async != null) {
            timeCount += Time.deltaTime;

			if (async.progress >= 0.9f && timeCount > 3)
            {
				async.allowSceneActivation = true;
			}
		}
	}

	public void Close(string sceneName) {
		// Ignored while already closing, so repeated taps neither restart the animation nor change
		// the target.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("close") == false) {
			gameObject.SetActive(true);
			targetScene = sceneName;
			anim.Play("close", 0, 0f);
		}
	}

	public void Open() {
		anim.Play("open");
	}

	public void OnOpened() {
		gameObject.SetActive(false);
	}

	public void OnClosed() {
		Application.LoadLevel("Loading");
	}
}
