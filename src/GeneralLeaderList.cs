using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;


public class GeneralLeaderList : MonoBehaviour 
{
	public ScrollRect SR;

	public static List<PlayerDataItem> PlayerDataItems = new List<PlayerDataItem>();

	public enum RankType
	{
		None,
		Mode1,
		Mode2,
	}

	public RankType rankType;
	
	void Awake()
	{
		SR = GetComponent<ScrollRect>();
		PlayerDataItems.Clear();
	}

	/// <summary>
	/// Scrolls to the bottom and rebuilds the list one row per frame, stopping an earlier rebuild.
	/// PlayerDataItems is static, so all instances share it.
	/// </summary>
	public void Refresh(List<Player> lp)
	{
		StopAllCoroutines();
		SR.verticalNormalizedPosition = 0;
		foreach (PlayerDataItem item in PlayerDataItems)
		{
			Destroy(item.gameObject, 0);
		}
		PlayerDataItems.Clear();

		StartCoroutine(addAll(lp));
	}
	
	public void Add(Player p)
	{
		PlayerDataItem pdi = PrefabManager.New("PlayerDataItem").GetComponent<PlayerDataItem>();
		PlayerDataItems.Add(pdi);
		pdi.transform.SetParent(SR.content, false);
		pdi.Set(p, rankType);
	}

	IEnumerator addAll(List<Player> lp)
	{
		if (lp != null)
		{
			foreach (Player item in lp)
			{
				Add(item);
				yield return 1;
			}
		}
	}
}
