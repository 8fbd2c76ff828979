/*
 * Shows the local player's profile and lets them edit their name, age and gender. Start calls
 * CompleteEdit while isStart is still true, so the form opens in view mode without sending an
 * edit. Refresh then fills the fields from Player.LocalPlayer, and only after that does genderType
 * take the stored gender. GoEditMode and CompleteEdit switch the same widgets between editing and
 * viewing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UserInfoForm : Form
{
	public GameObject editObj;
	public GameObject exitLoginObj;
	public GameObject completeEditObj;
	public GameObject needChangeObj;
	public GameObject sexButton;
	
	public Image maskIma;
	public Mask mask;
	public InputField inputName;
	public InputField inputAge;
	public Image headImage;
	public Text city;
	public Text maxScore;
	public Text scoreRank;
	public Text popStar;
	public Text winCount;
	public Text winRank;
	public Text maxWinScore;

	public GameObject sex0;
	public GameObject sex1;
	public GameObject sex2;
	/// <summary>
	/// The gender being edited; it only reaches the player through EditInfo in CompleteEdit.
	/// </summary>
	public Player.GenderType genderType;

	bool isStart = true;

	public void GoEditMode()
	{
		editObj.SetActive(false);
		exitLoginObj.SetActive(false);
		completeEditObj.SetActive(true);
		needChangeObj.SetActive(true);
		sexButton.SetActive(true);
		setSex(genderType);
		inputName.interactable = true;
		inputAge.interactable = true;
		maskIma.enabled = true;
		mask.enabled = true;
	}

	public void CompleteEdit()
	{
		editObj.SetActive(true);
		exitLoginObj.SetActive(true);
		completeEditObj.SetActive(false);
		needChangeObj.SetActive(false);
		sexButton.SetActive(false);
		setSex(genderType);
		inputName.interactable = false;
		inputAge.interactable = false;
		maskIma.enabled = false;
		mask.enabled = false;

		// isStart is true only during the first CompleteEdit from Start, so opening the form never
		// sends an edit; an empty or non-numeric age field keeps the age as it was.
		if (!isStart)
		{
			int age;
			Player.LocalPlayer.EditInfo(inputName.text, genderType, int.TryParse(inputAge.text, out age) ? age : Player.LocalPlayer.age,
			(bool success) => {
				Refresh();
				if(StartUI.instance != null)
				{
					StartUI.instance.Refresh();
				}
			});
		}
	}

	public void ChangeSex()
	{
		// Cycles through the three values: 0 goes to 1, 1 to 2, and 2 back to 0.
		genderType = (Player.GenderType)(((int)genderType + 1) % 3);
		setSex(genderType);
	}
	public void left()
	{
		// Clamps rather than wraps, so left at 0 stays 0 and right at 2 stays 2.
		genderType = (Player.GenderType)Mathf.Clamp((int)genderType - 1, 0, 2);
		setSex(genderType);
	}
	public void right()
	{
		genderType = (Player.GenderType)Mathf.Clamp((int)genderType + 1, 0, 2);
		setSex(genderType);
	}
	void setSex(Player.GenderType sex)
	{
		switch (sex)
		{
			case Player.GenderType.男:
				sex0.SetActive(false);
				sex1.SetActive(true);
				sex2.SetActive(false);
				break;
			case Player.GenderType.女:
				sex0.SetActive(false);
				sex1.SetActive(false);
				sex2.SetActive(true);
				break;
			default:
				sex0.SetActive(true);
				sex1.SetActive(false);
				sex2.SetActive(false);
				break;
		}
	}

	IEnumerator waitHead()
	{
		// Waits one frame at a time until the head image has finished refreshing, then shows it.
		while(Player.LocalPlayer.waitHeadRefresh)
		{
			yield return 1;
		}
		headImage.overrideSprite = Player.LocalPlayer.headImage;
	}

	public void Refresh()
	{
		inputName.text = Player.LocalPlayer.nickname;
		inputAge.text = Player.LocalPlayer.age.ToString();
		if (Player.LocalPlayer.city.Equals("unknow"))
		{
			city.text = "未知";
		}
		else
		{
			city.text = Player.LocalPlayer.city;
		}
		maxScore.text = Player.LocalPlayer.score.ToString();
		// A rank of 0 or less shows the unranked text; ranks from 10000 upward show "9999+".
		if (Player.LocalPlayer.scorerank > 0)
        {
			if (Player.LocalPlayer.scorerank < 10000)
            {
				scoreRank.text = Player.LocalPlayer.scorerank.ToString();
			}
            else
            {
				scoreRank.text = "9999+";
            }
        }
        else
        {
			scoreRank.text = "未上榜";
		}
		popStar.text = Player.LocalPlayer.popstar.ToString();
		winCount.text = Player.LocalPlayer.wincount.ToString();
		if (Player.LocalPlayer.wincountrank > 0)
		{
			if (Player.LocalPlayer.wincountrank < 10000)
			{
				winRank.text = Player.LocalPlayer.wincountrank.ToString();
			}
			else
			{
				winRank.text = "9999+";
			}
		}
		else
		{
			winRank.text = "未上榜";
		}
		// Shows the stored gender, not genderType, so an unsent edit is dropped on the display.
		setSex(Player.LocalPlayer.gender);
		maxWinScore.text = Player.LocalPlayer.timescore.ToString();

		StartCoroutine(waitHead());
	}

	void Start()
	{
		// Runs before genderType is set, so the setSex inside it uses the old value; Refresh below
		// then corrects the shown gender.
		CompleteEdit();
		Refresh();
		isStart = false;
		genderType = Player.LocalPlayer.gender;
	}

	public void Clear()
	{
		var id = Player.LocalAccountID;
		// The ID is cleared only for the LoginLocal0 call and is restored as soon as that call
		// returns, not when its callback runs.
		Player.LocalAccountID = null;
		LoginManager.LoginLocal0((DataArgs da) =>
		{
			if (da.status == "0")
			{
				Close();
				LoginManager.GetLocalPlayerData(da);
			}
			else
			{
				// Any status other than "0" shows a no-network notice and keeps the form open.
				TagText.Create().Set("亲！您还没连接网络哦！");
			}
		});
		Player.LocalAccountID = id;
	}

	public static void Create()
	{
		PrefabManager.New("Form/UserInfoForm");
	}
}
