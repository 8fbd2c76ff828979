using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The bin beside the board: a tap throws the current piece away and draws a new one. Each game
/// has free uses (BinCount) and then up to two bought ones (GetTimes), each dearer than the last.
/// </summary>
public class RubbishBin : MonoBehaviour
{
    public static RubbishBin instance = null;

    public static int BinCount = 3;
    public static int GetTimes = 0;
    /// <summary>
    /// Marks the next draw as a bin draw, which skips the shared sequence and the helping piece;
    /// the draw clears it.
    /// </summary>
    public static bool isBin = false;

    /// <summary>
    /// Gold for the next bought use: 20, then 40.
    /// </summary>
    public static int CurrentPrice
    {
        get
        {
            return (GetTimes + 1) * 20;
        }
    }

    public Text Info;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (BinCount > 0)
        {
            Info.text = "x" + BinCount;
        }
        else if (GetTimes <= 1)
        {
            Info.text = CurrentPrice + "金币";
        }
        else
        {
            Info.text = string.Empty;
        }
    }

    /// <summary>
    /// The bin's button: a free use first, else one bought with gold while fewer than two were
    /// bought; else, or when the server refuses the gold, it says that gold is short.
    /// </summary>
    public void Click()
    {
        if (BinCount > 0)
        {
            BinCount--;
            Throw();
        }
        else if (GetTimes <= 1)
        {
            Player.LocalPlayer.GoldSub(CurrentPrice, success =>
            {
                if (success)
                {
                    GetTimes++;
                    Throw();
                }
                else
                {
                    TagText.Create().Set("唉，金币不够了，\r\n听说分享游戏或点击广告\r\n有金币奖励哦~");
                }
            });
        }
        else
        {
            TagText.Create().Set("唉，金币不够了，\r\n听说分享游戏或点击广告\r\n有金币奖励哦~");
        }
    }

    /// <summary>
    /// Bursts the current piece's tiles and draws a new piece as a bin draw; in the tutorial this
    /// is the step that waits for the bin.
    /// </summary>
    void Throw()
    {
        if (Plan.ShakeCoroutine != null)
        {
            DestroyImmediate(Plan.ShakeCoroutine.gameObject);
        }
        isBin = true;
        Plan p = Plan.Plans[0];
        for (int i = 0; i < p.node.GetLength(0); i++)
        {
            Effect.Create2(p.blocks[i].blockType, p.blocks[i].transform.position);
        }
        p.Reflash();
        if (NewPlayer.isNew)
        {
            NewPlayer.Next();
        }
    }

    /// <summary>
    /// A quick wobble that Plan repeats while no piece fits, to point at the bin.
    /// </summary>
    public void Shake()
    {
        transform.DORotateQuaternion(Quaternion.Euler(0, 0, 15), 0.1f).OnComplete(() => {
            transform.DORotateQuaternion(Quaternion.Euler(0, 0, -15), 0.2f).OnComplete(() => {
                transform.DORotateQuaternion(Quaternion.identity, 0.1f);
            });
        });
    }
}
