using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ReadyGoForm : Form
{
    public static ReadyGoForm instance = null;




    public Text Info;
    public Text Info2;
    public Text Info3;

    bool isStart = false;

    public bool hasMatch = false;

    public float readyTime = 1.8f;

    void Awake()
    {
        base.Awake();
        instance = this;

    }


    IEnumerator Start()
    {

        
        // Integer Random.Range excludes the upper bound, so t is 6 to 9 and tt is 1 to 4. Each
        // pass lowers t by 0.9 over 0.9 s. With t at 8 and tt at 2, seven passes run and t ends
        // near 1.7.
        float t = UnityEngine.Random.Range(6, 10);
        float tt = UnityEngine.Random.Range(1, 5);
        while (t > tt)
        {
            Info2.text = "匹配中.";
            Info3.text = "预计：" + t.ToString("0");
            yield return new WaitForSeconds(0.3f);
            t -= 0.3f;
            Info2.text = "匹配中..";
            Info3.text = "预计：" + t.ToString("0");
            yield return new WaitForSeconds(0.3f);
            t -= 0.3f;
            Info2.text = "匹配中...";
            Info3.text = "预计：" + t.ToString("0");
            yield return new WaitForSeconds(0.3f);
            t -= 0.3f;
        }

        Info2.transform.parent.gameObject.SetActive(false);
        hasMatch = true;
    }

    void FixedUpdate()
    {
        // A readyTime of 1.8 gives three 0.6 s phases: the default text, then Ready below 1.2,
        // then Go below 0.6. The match starts once it drops below 0.
        if (hasMatch)
        {
            readyTime -= Time.fixedDeltaTime;
            if (readyTime < 0)
            {
                AIView.instance.Show();
                AIControl.Reset();

                GameControl.residualTime = 120;

                hasMatch = false;
                // base.Close avoids the override, which would return to the start screen.
                base.Close();
               
            }
            else if (readyTime < 0.6f)
            {
                Info.text = "Go!";
            }
            else if (readyTime < 1.2f)
            {
                Info.text = "Ready";
            }

        }
    }

    /// <summary>
    /// Cancelling closes the form, returns to the start screen and marks the game as over.
    /// </summary>
    public override void Close()
    {
        base.Close();
        hasMatch = false;
        StartUI.Create();


        GameControl.isOver = true;

      
    }

    public static void Create()
    {
        PrefabManager.New("Form/ReadyGoForm");
    }
}
