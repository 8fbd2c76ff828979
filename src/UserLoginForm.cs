/*
 * Shows the current nickname and offers two login routes; both callbacks close the form and load
 * the player's data from the result, whatever it contains.
 */
using UnityEngine;
using UnityEngine.UI;


public class UserLoginForm : Form
{
	public Text Name;

	public static void Create()
	{
		PrefabManager.New("Form/UserLoginForm");
	}

	void Start()
	{
		this.Name.text = Player.LocalPlayer.nickname;
	}
	
	public void LoginQQ()
	{
		LoginManager.LoginQQ((DataArgs da) =>
		{
			Close();
			LoginManager.GetLocalPlayerData(da);
		});
	}

	public void LoginWX()
	{
		LoginManager.LoginWX((DataArgs da) =>
		{
			Close();
			LoginManager.GetLocalPlayerData(da);
		});
	}
}
