/*
 * Sets up the AI board from a prefab and rebuilds the AI opponent for each round. Awake stores the
 * prefab, the parent and the cell spacing before building the grid. Reset picks a skin, removes
 * the old AI, zeroes the AI score, refreshes the grid and plans, then binds a new AI to the first
 * plan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIControl : MonoBehaviour
{
	private void Awake()
	{
		AIGrid.PREFAB = this.AIGridPrefab;
		AIGrid.Parent = this.AIGridParent;
		AIGrid.W = this.AIGridPrefab.GetComponent<RectTransform>().sizeDelta.x * this.AIGridPrefab.transform.lossyScale.x * 1.1f;
		AIGrid.H = this.AIGridPrefab.GetComponent<RectTransform>().sizeDelta.y * this.AIGridPrefab.transform.lossyScale.y * 0.85f;
		AIGrid.Reset(7);
	}

	public static void Reset()
	{
		// Each of the two alternative skins has a one-in-six chance, and 经典 is used otherwise.
		if (UnityEngine.Random.Range(0, 3) == 0)
		{
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				AIControl.ChangeSkin(SkinManager.SkinType.美食);
			}
			else
			{
				AIControl.ChangeSkin(SkinManager.SkinType.白雪公主);
			}
		}
		else
		{
			AIControl.ChangeSkin(SkinManager.SkinType.经典);
		}
		if (AI.instance != null)
		{
			AI.instance.Remove();
		}
		AIAnimation.instance.setReferScore();
		Global.AIScore = 0;
		Global.AIMaxType = 3;
		AIGrid.Refresh();
		foreach (AIPlan aiPlan in AIPlan.Plans)
		{
			aiPlan.Reflash();
		}
		AI.Create();
		if (AIPlan.Plans.Count > 0)
		{
			AI.instance.Refresh(AIPlan.Plans[0]);
		}
		AIScoreShow.instance.Refresh();
		AIView.instance.Refresh();
	}

	public static void ChangeSkin(SkinManager.SkinType st)
	{
		AIControl.skinType = st;
		SkinManager.ChangeSkin(st, true);
	}

	public static SkinManager.SkinType skinType = SkinManager.SkinType.经典;

	public GameObject AIGridPrefab;

	public Transform AIGridParent;
}
