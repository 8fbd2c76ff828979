/*
 * Shows Global.AIScore in a Text, counting linearly from the shown value to each new score over
 * 0.8 s; Refresh snaps all three values to the current score.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIScoreShow : MonoBehaviour
{
    public static AIScoreShow instance = null;

    int startNum;
    int endNum;
    int currentNum;
    float time;

    Text Info;
    void Awake()
    {
        instance = this;
        Info = GetComponent<Text>();
        Refresh();
    }

    public void Refresh()
    {
        startNum = Global.AIScore;
        endNum = Global.AIScore;
        currentNum = Global.AIScore;
    }

    // Update is called once per frame
    void Update()
    {
        if (endNum != Global.AIScore)
        {
            // A change mid-count restarts from the number on screen; from 100 to 180, at 0.4 s it
            // shows 140.
            startNum = currentNum;
            endNum = Global.AIScore;
            time = 0;
        }

        if ((time += Time.deltaTime) < 0.8f)
        {
            currentNum = startNum + (int)((endNum - startNum) * time / 0.8f);
        }
        else
        {
            currentNum = Global.AIScore;
        }

        Info.text = currentNum + string.Empty;
    }
}
