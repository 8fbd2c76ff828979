/*
 * Simulates the AI opponent's progress while the app is paused or offline, so its score and grid
 * on return look as if it had kept playing. OnApplicationPause records the wall-clock pause time
 * and the remaining game time. On resume it takes the elapsed seconds, capped by residualTime,
 * from the game clock or the ready countdown. checkInternet then probes the network, and a
 * successful probe leads to RefreshAIState, which adds score, changes the grid and restarts the
 * AI. The pause and disconnect timestamps use a far-future value to mean "not set", and isRefresh
 * stays false until the catch-up is handled.
 */
using UnityEngine;
using System.Collections;
using System;

using DG.Tweening;
using UnityEngine.UI;

public class BackgroundRun : MonoBehaviour {

	public static BackgroundRun instance = null;

	public GameObject LostConnectPrefab;
	private bool LostConnect;


	/// <summary>
	/// A date 999 years ahead marks "not paused", so LostTime never picks it over a real disconnect
	/// time.
	/// </summary>
	public static DateTime pauseTime  = DateTime.Now.AddYears(999);//avoid enter game pause
	public static float pauseGameTime = 0;
	public static float lostGameTime = 0;
	public static DateTime lostConnectTime = DateTime.Now.AddYears(999);
	public static bool isConnect = true;
	public static bool isRefresh = true;

	public AIAnimation.ManType BackRunType;

	private bool HadbeenPaused = false;


	private void Awake()
	{
		instance = this;
		BackRunType = AIAnimation.ManType.MidPlayer;
	}
   
	/// <summary>
	/// Absences under 2 seconds leave the score unchanged. Otherwise the gain grows with the time
	/// and the level. For example, 10 seconds at MidPlayer adds a random amount from 13 to 26,
	/// truncated to an int.
	/// </summary>
	private int BackGameScore(int Score,float BackRunTime,AIAnimation.ManType level)
	{
		int outScoreVariable = 0;
		if (BackRunTime < 2)
		{
			return Score;
		}
		switch (level)
		{
		   case AIAnimation.ManType.newPlayer:
			  outScoreVariable = (int)UnityEngine.Random.Range(BackRunTime, BackRunTime * 1.3f);
			  break;
		   case AIAnimation.ManType.MidPlayer:
			  outScoreVariable = (int)UnityEngine.Random.Range(BackRunTime * 1.3f, BackRunTime * 2.6f);
			  break;
		   case AIAnimation.ManType.HighPlayer:
			  outScoreVariable = (int)UnityEngine.Random.Range(BackRunTime * 2.6f, BackRunTime * 3.3f);
			  break;
		}
		Score += outScoreVariable;
		return Score;
	}

	/// <summary>
	/// The absence time picks a tier, and the number of full cells picks a block level. Times are
	/// cast to int before dividing, so 7.5 seconds gives 7/4 = 1 round. The branches for exactly 37
	/// full cells change nothing.
	/// </summary>
	private void BackGameGridChange(float time)
	{
		if (time < 1)
		{
			if (UnityEngine.Random.Range(0f, 1f) < 0.2f && time > 0.6f && AIGrid.Full.Count < 30)
			{
				addTwoBlock(1);
			}
		}
		else if (time < 3)
		{
			if (AIGrid.Full.Count < 6)
			{
				BaseChangeGridLayOut((int)time, 1);
			}
			else if (AIGrid.Full.Count < 37)
			{
				BaseChangeGridLayOut((int)time, 2);
			}
			else if (AIGrid.Full.Count == 37)
			{
			}
		}
		else if (time < 10)
		{
			if (AIGrid.Full.Count < 6)
			{
				BaseChangeGridLayOut((int)time / 4, 1);
			}
			else if (AIGrid.Full.Count < 20)
			{
				BaseChangeGridLayOut((int)time / 4, 2);
			}
			else if (AIGrid.Full.Count == 37)
			{
			}
		}
		else if(time < 30)
		{
			if (AIGrid.Full.Count < 6)
			{
				BaseChangeGridLayOut((int)time / 10, 1);
			}
			else if (AIGrid.Full.Count < 20)
			{
				BaseChangeGridLayOut((int)time / 10, 2);
			}
			else if (AIGrid.Full.Count < 37)
			{
				BaseChangeGridLayOut((int)time / 10, 3);
			}
			else if (AIGrid.Full.Count == 37)
			{
			}

		}
		else
		{
			if (AIGrid.Full.Count < 6)
			{
				BaseChangeGridLayOut((int)time / 20, 1);
				BaseChangeGridLayOut((int)time / 20, 1);
				BaseChangeGridLayOut((int)time / 30, 3);
			}
			else if (AIGrid.Full.Count < 37)
			{
				BaseChangeGridLayOut((int)time / 10, 1);
				BaseChangeGridLayOut((int)time / 20, 1);
				BaseChangeGridLayOut((int)time / 20, 3);
			}
			else if (AIGrid.Full.Count == 37)
			{
			}
		}
	}

	/// <summary>
	/// Each round has an 80% chance to add a block while fewer than 30 cells are full. It also has
	/// a 50% chance to clear one cell when more than 4 are full and the count is not 37.
	/// </summary>
	private void BaseChangeGridLayOut(int ExecuteTimes, int AddBlockLevel)
	{
		for (int i = 0; i < ExecuteTimes; i++)
		{
			if (AIGrid.Full.Count < 30)
			{
				if(UnityEngine.Random.Range(0f, 1f) < 0.8f)
				{
					addTwoBlock(AddBlockLevel);				
				}
			}
			if(AIGrid.Full.Count > 4 && AIGrid.Full.Count != 37)
			{
				if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
				{
					DeleteOneBlock();								
				}
			}
		}
	}

	int block1;
	int block2;

	private void addTwoBlock(int AddBlockLevel)
	{
		switch (AddBlockLevel)
		{
			 case 1:
				// The integer Random.Range excludes its maximum, so level 1 gives types 1–2, level
				// 2 always gives 4, and level 3 always gives 6 for block1.
				block1 = UnityEngine.Random.Range(1, 3);
				block2 = UnityEngine.Random.Range(1, 3);
				break;
			 case 2:
				block1 = UnityEngine.Random.Range(4, 5);
				block2 = UnityEngine.Random.Range(1, 5);				
				break;
			 case 3:
				block1 = UnityEngine.Random.Range(6, 7);
				block2 = UnityEngine.Random.Range(1, 7);
				break;
		}
		Block.BlockType tempType = (Block.BlockType)block1;
		// At least one empty cell is needed. The loop keeps placing the type on random empty cells
		// until FindSame collects no more than 2 matching cells, and it resets rejected cells to
		// none.
		while (true)
		{
			AIGrid AIGridVariable = AIGrid.Empty[UnityEngine.Random.Range(0, AIGrid.Empty.Count)];
			AIGridVariable.SetSprite(tempType);
			AIGrid.tempSame.Clear();
			AIGridVariable.FindSame();
			if (AIGrid.tempSame.Count > 2)
			{
				AIGridVariable.SetSprite(Block.BlockType.none);
			}
			else
			{
				break;
			}
		}
	}

	private void DeleteOneBlock()
	{
		// Callers only reach this method with more than 4 full cells, so the list is not empty.
		AIGrid AIGridVariable = AIGrid.Full[UnityEngine.Random.Range(0, AIGrid.Full.Count)];
		AIGridVariable.SetSprite(Block.BlockType.none);
	}

	Form LostConnectForm;

	private void OnApplicationPause(bool pauseStatus)
	{		
		if (pauseStatus)
		{
			// A pause is recorded only during a match or while the AI view is shown; otherwise
			// resuming just sets isRefresh.
			if ((ReadyGoForm.instance != null && ReadyGoForm.instance.hasMatch) || AIView.instance.isShow)
			{
				pauseTime = DateTime.Now;
				pauseGameTime = GameControl.residualTime;
				isRefresh = false;
				Debug.Log("pauseTime =  " + pauseTime);
			}
		}
		else
		{
			if ((ReadyGoForm.instance != null && ReadyGoForm.instance.hasMatch) || AIView.instance.isShow)
			{
				Debug.Log("runTime =  " + DateTime.Now);
				if (!GameControl.isAIOver)
				{
					float backRunTime = Mathf.Min((float)(DateTime.Now - pauseTime).TotalSeconds, GameControl.residualTime);
					if (backRunTime > 0)
					{
                        if(AIView.instance.isShow)
                        {
                            GameControl.residualTime -= backRunTime;
                            StartCoroutine(checkInternet(BackCheckInternetAndData));
                        }
                        else if(ReadyGoForm.instance != null)
                        {
                            // If the countdown is shorter than the absence, for example 3 seconds
                            // left after a 5-second pause, it is zeroed and the rest is applied
                            // once the AI view appears.
                            if (ReadyGoForm.instance.readyTime < backRunTime)
                            {
                                ReadyGoForm.instance.readyTime = 0;
                                StartCoroutine(waitRefresh());
                            }
                            else
                            {
                                ReadyGoForm.instance.readyTime -= backRunTime;
                                isRefresh = true;
                            }
                        }
                        else
                        {
                            isRefresh = true;
                        }
					}
					else
					{
						isRefresh = true;
					}
				}
				else
				{
					isRefresh = true;
				}
			}
			else
			{
				isRefresh = true;
			}
		}
	}

    /// <summary>
    /// The method polls each frame until the AI view shows. It then recomputes the elapsed time
    /// from pauseTime, so the waiting time counts too, and takes a snapshot of residualTime into
    /// pauseGameTime before reducing it.
    /// </summary>
    IEnumerator waitRefresh()
    {
        while(!AIView.instance.isShow)
        {
            Debug.Log("AI.instance == null");
            yield return 1;
        }
        Debug.Log("go to refresh");
        float backRunTime = Mathf.Min((float)(DateTime.Now - pauseTime).TotalSeconds, GameControl.residualTime);
        if (backRunTime > 0)
        {
            pauseGameTime = GameControl.residualTime;
            GameControl.residualTime -= backRunTime;
            StartCoroutine(checkInternet(BackCheckInternetAndData));
        }
    }

	/// <summary>
	/// The order matters: the AI is paused before the grid changes, then every plan is reloaded,
	/// and the AI is refreshed with Plans[0] and run. This needs at least one plan.
	/// </summary>
	public static void RefreshAIState(float time)
	{
		Debug.Log("time = " + time + " lostTime = " + lostTime);
        Global.AIScore = instance.BackGameScore(Global.AIScore, time, instance.BackRunType);
        AI.instance.Pause();
        instance.BackGameGridChange(time);
        foreach (AIPlan plan in AIPlan.Plans)
        {
            plan.Reflash();
        }
        AI.instance.Refresh(AIPlan.Plans[0]);
        AI.instance.Run();
	}

	/// <summary>
	/// Catch-up happens only when the probe succeeds. The elapsed time since the earlier of pause
	/// or disconnect is capped by the matching remaining game time, and then the pause marker is
	/// cleared.
	/// </summary>
	private void BackCheckInternetAndData(bool IsInternet)
	{
		if (IsInternet)
		{
			Debug.Log("pause back");
			Debug.Log("Now =" + DateTime.Now + " LostTime = " + LostTime);
			float backRunTime = Mathf.Min((float)(DateTime.Now - LostTime).TotalSeconds, lostTime);
			if (backRunTime > 0)
			{
				RefreshAIState(backRunTime);
			}

			pauseTime = DateTime.Now.AddYears(999);
			isRefresh = true;
		}
	}

	/// <summary>
	/// The earlier of the pause time and the disconnect time is the start of the absence.
	/// </summary>
	public static DateTime LostTime
	{
		get
		{
			if (pauseTime < lostConnectTime)
			{
				Debug.Log("LostTime = pauseTime = " + pauseTime);
				return pauseTime;
			}
			else
			{
				Debug.Log("LostTime = lostConnectTime = " + pauseTime);
				return lostConnectTime;
			}

		}
	}

	/// <summary>
	/// The method returns the remaining game time recorded with whichever event LostTime picked.
	/// </summary>
	public static float lostTime
	{
		get
		{
			if (pauseTime < lostConnectTime)
			{
				return pauseGameTime;
			}
			else
			{
				return lostGameTime;
			}

		}
	}

	public static IEnumerator checkInternet(Action<bool> callback)
	{
		WWW www = new WWW("https://www.baidu.com");		
		yield return www;
			
		if (www.error != null)
		{		
			// The disconnect time is recorded only on the change from connected, so repeated
			// failures keep the earliest one.
			if (isConnect)
			{
				Debug.Log("lost connect");
				lostGameTime = GameControl.residualTime;
				lostConnectTime = DateTime.Now;
			}
			isConnect = false;
		}
		else
		{
			isConnect = true;
		}
		// The callback runs before lostConnectTime is cleared, so a callback can still read the
		// disconnect moment through LostTime.
		if (callback != null)
		{
			callback(isConnect);
		}
		if (isConnect)
		{
			lostConnectTime = DateTime.Now.AddYears(999);
		}
	}

	public static void CheckInternetAndShowNote()
	{
		instance.StartCoroutine(checkInternet(instance.checkInternetAndShowNote));
	}

	/// <summary>
	/// When offline, this method pauses the AI. On the first failure it closes the ready form and
	/// returns without setting LostConnect, or else it shows the lost-connection form. On reconnect
	/// it closes that form and catches up the AI, capped by lostGameTime.
	/// </summary>
	private void checkInternetAndShowNote(bool connect)
	{
		if (!connect)
		{
			if (AI.instance != null)
			{
				AI.instance.Pause();
			}
			if (!LostConnect)
			{
				if (ReadyGoForm.instance != null)
				{
					ReadyGoForm.instance.Close();
					TagText.Create().Set("您的网络异常，已退出匹配");
					return;
				}
				else
				{
					if (LostConnectPrefab != null)
					{
						LostConnectForm = Instantiate(LostConnectPrefab).GetComponent<Form>();
					}
				}
				LostConnect = true;
			}
		}
		else
		{
			if (LostConnect)
			{
				TagText.Create().Set("重新连接成功！");
				LostConnectForm.Close();
				if (AI.instance != null && !GameControl.isAIOver)
				{
					float backRunTime = Mathf.Min((float)(DateTime.Now - LostTime).TotalSeconds, lostGameTime);
					if (backRunTime > 0)
					{
						RefreshAIState(backRunTime);
						Debug.Log("pause = " + pauseTime + " lost = " + lostConnectTime);
						pauseTime = DateTime.Now.AddYears(999);
						isRefresh = true;
					}
				}
				LostConnect = false;
			}
		}
	}

}
