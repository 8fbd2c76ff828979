using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Rolls the shown player score toward Global.Score over 0.8 s, as AIScoreShow does for the
/// opponent.
/// </summary>
public class ScoreShow : MonoBehaviour
{
    public static ScoreShow instance = null;

    int startNum;
    int endNum;
    int currentNum;
    float time;

    Text Info;
    Tween tween;

    void Awake()
    {
        instance = this;
        Info = GetComponent<Text>();
        startNum = Global.Score;
        endNum = Global.Score;
        currentNum = Global.Score;
    }

    /// <summary>
    /// A pulse of the display for each scoring; a bigger n swells it further.
    /// </summary>
    public static void Combo(int n)
    {
        if (instance.tween != null)
            instance.tween.Kill();
        Transform t = instance.transform;
        instance.tween = t.DOScale(Vector3.one * (1 + 0.2f * n), 0.1f).ChangeStartValue(Vector3.one).OnComplete(() => {
            instance.tween = t.DOScale(Vector3.one, 0.1f);
        });
    }

    void Update()
    {
        // A new target restarts the roll from the number on screen, so changes mid-roll do not
        // jump.
        if (endNum != Global.Score)
        {
            startNum = currentNum;
            endNum = Global.Score;
            time = 0;
        }

        if ((time += Time.deltaTime) < 0.8f)
        {
            currentNum = startNum + (int)((endNum - startNum) * time / 0.8f);
        }
        else
        {
            currentNum = Global.Score;
        }

        Info.text = currentNum + string.Empty;
    }
}
