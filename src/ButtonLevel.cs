/*
 * Sets up one map level button by comparing its index with MapController's current_level and
 * maplevel. Buttons beyond current_level hide themselves. A button above maplevel plays the
 * new-mission animation and raises maplevel, saving it through Constant. Other buttons pick done
 * or idle animations from their stored stars and done flag, and pick the done badge sprite by game
 * mode. OnDone reveals the stars one at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
	public int index = 1;

	public GameObject flag;

	public GameObject doneFlag;
	public GameObject[] stars;
	public GameObject bgStars;

    public Sprite normalImg;
    public Sprite impossibleImg;

	private Animator anim;

	void Start ()
	{
		anim = GetComponent<Animator> ();
		// For example, with current_level 3, buttons 4 and up are hidden.
		if (MapController.instance.current_level < index)
		{
			gameObject.SetActive (false);
			return;
		}
		gameObject.SetActive (true);
		// Writing maplevel and saving it here means this button takes the else branch on later
		// loads instead of replaying new_mission.
		if (index > MapController.instance.maplevel)
		{
			anim.Play ("new_mission");
			MapController.instance.maplevel = index;
			Constant.SetCurrentMapLevel (index);
		}else
		{
			bool isDone = Constant.IsDoneLevel(index);
            int starCount = Constant.GetLevelStars(index);
            
			if (starCount > 0)
            {
                // A done type of 1 selects normalImg; any other value selects impossibleImg.
                int doneType = Constant.GetDoneGameMode(index);
                
                Image doneImg = doneFlag.GetComponent<Image>();
                if (doneType == 1)
                {
                    doneImg.sprite = normalImg;
                }else
                {
                    doneImg.sprite = impossibleImg;
                }
                doneImg.SetNativeSize();
			}
			
			// Stars earned but not yet flagged done play mission_done once and set the flag, so
			// later loads use mission_done_idle.
			if (!isDone)
            {
                if (starCount > 0)
                {
                    anim.Play("mission_done");
                    Constant.SetDoneLevel(index);
                }else
                {
                    anim.Play("new_mission_idle");
                }
			}else
            {
                anim.Play("mission_done_idle");
				// For example, a starCount of 2 with three star objects shows the first two.
				for (int i = 0; i < stars.Length; i++)
                {
					stars [i].SetActive (i < starCount);

				}
			}
		}
	}

	void OnDone()
	{
        StartCoroutine(ShowStars());
	}

	IEnumerator ShowStars()
	{
        int levelStars = Constant.GetLevelStars(index);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < levelStars);
			stars[i].GetComponent<Animator>().enabled = true;
			// Waits 0.3 s per star; every star's Animator is enabled even when that star stays
			// inactive.
			yield return new WaitForSeconds(0.3f);
        }
    }

    public void OnClick()
	{
		MapController.instance.levelInfo.Init (index);
    }
}
