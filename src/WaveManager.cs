/*
 * Runs a level's enemy waves. Each Wave holds EnemySlots that spawn a type on a path after a
 * delay, at fixed intervals. StartWave runs either from the start button or automatically when the
 * level timer reaches the wave's timeSpawn. Starting early pays a coin bonus and shortens
 * BarrackSkill cooldowns. When the last slot's coroutine finishes, LoadIndicator shows the next
 * wave's path indicators and re-enables the button. After the final wave it sets checkWin instead.
 * Update then calls OnVictory once listEnemies is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemySlot
{
    /// <summary>
    /// A negative pathIndex picks a random path from a group of four (see SpawnEnemy). Zero or a
    /// positive value names the path directly.
    /// </summary>
    public int pathIndex;
    public int number;
    /// <summary>
    /// The gap in seconds between this slot's spawns. delay is the wait before the first spawn.
    /// </summary>
    public float timeSpawn;
    public float delay;
    public EnemyData.ENEMY_TYPE type;

    public bool expand;

}


[System.Serializable]
public class Wave
{
    public List<EnemySlot> listSlot = new List<EnemySlot>
    {
    };
    public float timeSpawn;
    public bool expand;
    /// <summary>
    /// Indicator indices separated by commas or spaces. For example, "0, 2" activates
    /// listIndicator[0] and listIndicator[2].
    /// </summary>
    public string listPath;

    public Wave()
    {
        expand = true;
    }
}

public class WaveManager : MonoBehaviour
{
    public static WaveManager Instance;

    bool isStart;
    public bool IsStart
    {
        get { return isStart; }
    }

    public List<Wave> listWave = new List<Wave>
    {
    };
    int currentWave;
    int waveMax;
    float timeCount;
    public float TimeCount
    {
        get { return timeCount; }
    }
    public List<EnemyBase> listEnemies;
    bool checkWin;
    public bool CheckWin
    {
        get { return checkWin; }
    }

    bool endSpawn;

    public int CurrentWave
    {
        get
        {
            return currentWave;
        }

        set
        {
            currentWave = value;
        }
    }

    public int WaveMax
    {
        get
        {
            return waveMax;
        }
    }
    public int firstCoin;
    public float baseRate;
    bool canClick = true;
    BarrackSkill[] skills;
    public System.Action OnStartWave;

    #region method

    private void Awake()
    {
        // WaterWave checks this static for null before reading the timer.
        Instance = this;
        listEnemies = new List<EnemyBase>();
        // waveMax is fixed from the inspector list in Awake.
        waveMax = listWave.Count;
        skills = FindObjectsOfType<BarrackSkill>();
        if (baseRate == 0) {
            baseRate = 0.8f;
        }
    }

    private void Start()
    {
        char[] separator = new char[] { ',', ' ' };
        if (listWave.Count > 0) {
            string[] indicator = listWave[0].listPath.Split(separator);
            for (int i = 0; i < indicator.Length; i++) {
                if (indicator[i] == string.Empty) {
                    continue;
                }
                GameManager.instance.listIndicator[int.Parse(indicator[i])].Active();
            }
        }
        GameManager.instance.OnChangeWave();

        CoinManager.GetInstance().Coin = firstCoin;
    }

    public void StartWave()
    {
        isStart = true;
        // isStart is set before this guard, so the level timer runs from the first call. Later
        // presses are ignored until LoadIndicator or Update reopens canClick.
        if (!canClick)
        {
            return;
        }

        if (currentWave < listWave.Count)
        {
            // dec is the number of seconds skipped by starting early, and BarrackSkill cooldowns
            // are reduced by that amount.
            float dec = (listWave[currentWave].timeSpawn - timeCount);
            for (int i = 0; i < skills.Length; i++)
            {
                skills[i].DecreaseTime(dec);
            }

            if (dec > 0)
            {
                // The bonus is 30 coins per 20 seconds skipped, truncated. For example, 15 seconds
                // early gives (int)22.5 = 22.
                int n = (int)(30 * (dec / 20));
                CoinManager.GetInstance().Coin += n;
            }

            // The timer jumps to the wave's start time, so the timeSpawn values of later waves
            // stay on an absolute schedule.
            timeCount = listWave[currentWave].timeSpawn;
            DeployWave(listWave[currentWave]);
            currentWave++;
            GameManager.instance.OnChangeWave();
            GameManager.instance.btStart.Play("deactive");
            canClick = false;

            for (int i = 0; i < GameManager.instance.listIndicator.Length; i++)
            {
                GameManager.instance.listIndicator[i].Disable();
            }

            if (OnStartWave != null)
            {
                OnStartWave();
            }

        }
    }

    public void DeployWave(Wave aWave)
    {
        endSpawn = false;
        for (int i = 0; i < aWave.listSlot.Count; i++)
        {
            // Only the last slot's coroutine gets isEnd, so endSpawn and LoadIndicator follow that
            // slot's completion alone.
            if (i < aWave.listSlot.Count - 1)
            {
                StartCoroutine(SpawnEnemy(aWave.listSlot[i]));
            }
            else
            {
                StartCoroutine(SpawnEnemy(aWave.listSlot[i], true));
            }
        }
    }

    public void LoadIndicator()
    {
        char[] separator = new char[] { ',', ' '};
        if (currentWave < listWave.Count)
        {
            string[] indicator = listWave[currentWave].listPath.Split(separator);
            for (int i = 0; i < indicator.Length; i++)
            {
                if (indicator[i] == string.Empty)
                {
                    continue;
                }
                // Each indicator receives the seconds left until the wave starts on its own.
                GameManager.instance.listIndicator[int.Parse(indicator[i])].Active(listWave[currentWave].timeSpawn - timeCount);
            }

            GameManager.instance.btStart.Play("active");
            canClick = true;
        }
        else
        {
            // With no waves left, checkWin lets Update declare victory.
            checkWin = true;
        }
    }

    IEnumerator SpawnEnemy(EnemySlot aSlot, bool isEnd = false)
    {
        // The first time a type appears, its introduction is shown and the type is marked as seen.
        if (Constant.IsNewEnemy(aSlot.type))
        {
            GameManager.instance.ShowNewEnemy(aSlot.type);
            Constant.SetDoneEnemy(aSlot.type);
        }
        yield return new WaitForSeconds(aSlot.delay);
        for (int i = 0; i < aSlot.number; i++)
        {
            Transform aEnemy = MyPool.SpawnObj("Enemy", aSlot.type.ToString());
            string path = "path" + aSlot.pathIndex;
            if (aSlot.pathIndex < 0) {
                // A value of -k picks a path from 4k-3 to 4k. For example, -2 picks path5 to
                // path8, since the integer Random.Range excludes its maximum.
                int n = Mathf.Abs(aSlot.pathIndex) * 4;
                n = Random.Range(n - 3, n + 1);
                path = "path" + n;
            }
            aEnemy.GetComponent<EnemyBase>().Init(path);
            listEnemies.Add(aEnemy.GetComponent<EnemyBase>());
            yield return new WaitForSeconds(aSlot.timeSpawn);
        }
       
        if (isEnd)
        {
            endSpawn = true;
            // currentWave already points to the next wave at this point. On Map6 this skips the
            // indicators and start button before the final wave, which then begins only when its
            // timeSpawn is reached.
            if (Application.loadedLevelName == "Map6" && CurrentWave == listWave.Count - 1) {
                yield break;
            }
            LoadIndicator();
        }
    }

    void Update()
    {
        if (isStart)
        {
            // The timer advances only after the first StartWave call.
            timeCount += Time.deltaTime;
            if (currentWave < listWave.Count)
            {
                if (timeCount >= listWave[currentWave].timeSpawn)
                {
                    // canClick is reopened so StartWave's guard lets the automatic start through.
                    canClick = true;
                    StartWave();
                }
            }
            else
            {
                // Victory needs no waves left, the last slot finished and no tracked enemies.
                if (checkWin && endSpawn && listEnemies.Count <= 0)
                {
                    checkWin = false;
                    GameManager.instance.OnVictory();
                }
            }
        }
    }
    #endregion
}
