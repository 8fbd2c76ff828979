using UnityEngine;

public class MainMenuForm : Form
{
    public static void Create()
    {
        PrefabManager.New("Form/MainMenuForm");
    }

    public void Mode1()
    {
        Close();
        GameControl.StartMode1();
    }

    public void Mode2()
    {
    }

    public override void Close()
    {
        base.Close();
    }
}
