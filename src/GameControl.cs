/*
 * Runs game sessions for two modes, using static state shared by every caller. Mode 1 loads the
 * saved grid and ends through GameOver1. Mode 2 is a timed match against the AI: FixedUpdate
 * counts down residualTime and shows warnings at 30 and 10 seconds, and once a second it checks
 * the connection and whether the match can end. Ending mode 2 goes through GameOver2, which may
 * first wait for a connection, then pauses the AI, lets go of any piece being dragged, and waits
 * for merges to finish before showing the score. Awake must run before StartMode1 or StartMode2,
 * because both use instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
	public static GameControl instance;
	
	public GameObject returnButton;

	public static int ModeType = 0;

	public static float residualTime = 0;
	public static bool isOver = false;
	public static bool isWin = false;

	float checkCD = 1;

	/// <summary>
	/// Set while waitConnect is pending, so GameOver2 calls made every frame in the meantime start
	/// no further coroutines.
	/// </summary>
	static bool isWait = false;
	public static Queue<PlanInfo> playerPlans = new Queue<PlanInfo>();
	public static Queue<PlanInfo> aiPlans = new Queue<PlanInfo>();
	public static bool isPlayerOver = false;
	public static bool isAIOver = false;

	void Awake()
	{
		instance = this;
	}
	
	void FixedUpdate()
	{
		// Only ModeType 2 counts down, so StartMode2 called with any other value starts no timer.
		if (!isOver && ModeType == 2)
		{
			float r = residualTime;
			residualTime -= Time.fixedDeltaTime;
			// Compares the previous and current time so each warning fires once. For example, with
			// r = 30.01 and a step of 0.02, residualTime becomes 29.99 and the warning fires; on
			// the next step r is below 30, so it does not fire again.
			if(residualTime <= 30 & r >= 30)
			{
				CountDown.Set(30, UICanvas.instance);
				CountDown.Set(30, AICanvas.instance);
			}
			else if(residualTime <= 10 & r >= 10)
			{
				CountDown.Set(10, UICanvas.instance);
				CountDown.Set(10, AICanvas.instance);
			}
			// isOver stays false while GameOver2 waits for a connection, so this branch runs every
			// step until the wait ends; isWait keeps that harmless.
			if (residualTime <= 0)
			{
				residualTime = 0;
				GameOver2();
			}

			checkCD -= Time.fixedDeltaTime;
			if (checkCD <= 0)
			{
				checkCD = 1;
				BackgroundRun.CheckInternetAndShowNote();
				CheckMode2Over();
			}
		}
	}
	
	public static void StartMode1()
	{
		PlaySoundButton();
		if (Plan.ShakeCoroutine != null)
		{
			DestroyImmediate(Plan.ShakeCoroutine.gameObject);
		}
		
		ModeType = 1;
		Global.Reset();

		Grid.LoadAll();
		instance.returnButton.SetActive(true);
		isOver = false;
		NewPlayer.Check();
		
		Umeng.Analytics.EventBegin("Mode1");
		TDGAMission.OnBegin("Mode1");

		LORVOTEC.PlayBanner(true);
	}

	public static void StartMode2(int mt)
	{
		PlaySoundButton();
		if (Plan.ShakeCoroutine != null)
		{
			DestroyImmediate(Plan.ShakeCoroutine.gameObject);
		}
		
		// Starts far above 30 so neither warning fires before the countdown really reaches it.
		residualTime = 999;

		ModeType = mt;
		isPlayerOver = false;
		isAIOver = false;
		playerPlans.Clear();
		aiPlans.Clear();
		Global.Reset();
		
		ReadyGoForm.Create();
		instance.returnButton.SetActive(false);
		isOver = false;
		Umeng.Analytics.EventBegin("Mode2");
		TDGAMission.OnBegin("Mode2");
	}
	
	public static void GameOver1()
	{
		isOver = true;
		SoundManager.Play(SoundManager.SoundType.game_over);
		OverInfoForm.Create();

		LORVOTEC.PlayBanner(false);
	}

	public static void GameOver2()
	{
		if (!isWait)
		{
			if (BackgroundRun.isConnect && BackgroundRun.isRefresh)
			{
				isOver = true;
				AI.instance.Pause();
				// Snaps a dragged piece back and finishes the drag, so no input is left half-done
				// once the game stops.
				if (Plan.Plans[0].drag)
				{
					Plan.Plans[0].transform.localPosition = Plan.zeroPosition;
					Plan.Plans[0].OnEndDrag(null);
				}

				EffectTimer.Do(waitOverScore());
			}
			else
			{
				isWait = true;
				EffectTimer.Do(waitConnect());
			}
		}
	}
	static IEnumerator waitConnect()
	{
		while (!BackgroundRun.isConnect || !BackgroundRun.isRefresh)
		{
			yield return 1;
		}

		// Advances the AI by the time spent offline: the real seconds since the connection was
		// lost, capped at lostGameTime.
		BackgroundRun.RefreshAIState(Mathf.Min((float)(DateTime.Now - BackgroundRun.lostConnectTime).TotalSeconds, BackgroundRun.lostGameTime));
		yield return new WaitForSeconds(0.9f);

		isOver = true;
		AI.instance.Pause();
		if (Plan.Plans[0].drag)
		{
			Plan.Plans[0].transform.localPosition = Plan.zeroPosition;
			Plan.Plans[0].OnEndDrag(null);
		}
		isWait = false;

		EffectTimer.Do(waitOverScore());
	}
	static IEnumerator waitOverScore()
	{
		PauseBoard.Create();
		// Polls once per frame until neither side has a merge in progress, so the final score is
		// complete.
		while (Plan.HasMerge || AIPlan.HasMerge)
		{
			yield return 1;
		}
		PauseBoard.Close();

		OverScoreForm.Create();
	}

	public void ReturnMenu()
	{
		PlaySoundButton();
		if (ModeType == 1)
		{
			Grid.SaveAll();
		}

		DataManager.RequestRefreshScore(null, Player.LocalPlayer.popstar.ToString(), null, (DataArgs da) =>
		{
			if (da.status == "0")
			{
				Player.LocalPlayer.popstar = da.dataPlayer.popstar;
			}
		});
		StartUI.Create();
		Umeng.Analytics.EventEnd("Mode1");
		TDGAMission.OnCompleted("Mode1");

		LORVOTEC.PlayBanner(false);
	}
	
	public static void CheckMode2Over()
	{
		if (isOver)
		{
			return;
		}

		// With one side finished, the match ends only if the other side already trails it. For
		// example, if the player is over with Score 100 and AIScore is 120, the player cannot
		// catch up, so the match ends.
		if (isPlayerOver && isAIOver)
		{
			GameOver2();
		}
		else if (isPlayerOver)
		{
			if(Global.AIScore > Global.Score)
			{
				GameOver2();
			}
		}
		else if (isAIOver)
		{
			if (Global.Score > Global.AIScore)
            {
				GameOver2();
			}
		}
	}
	
	public static void PlaySoundBomb()
	{
		switch (Player.LocalPlayer.skinType)
		{
			case SkinManager.SkinType.经典:
				SoundManager.Play(SoundManager.SoundType.bomb, 0.3f);
				break;
			case SkinManager.SkinType.美食:
				SoundManager.Play(SoundManager.SoundType.bomb2, 1);
				break;
			case SkinManager.SkinType.白雪公主:
				SoundManager.Play(SoundManager.SoundType.bomb3, 0.3f, 0.1f);
				break;
		}
	}
	
	public static void PlaySoundButton()
	{
		SoundManager.Play(SoundManager.SoundType.button, 0.3f);
	}
}
