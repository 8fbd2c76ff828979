/*
 * Asks DataManager for the win ranking when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankForm : MonoBehaviour
{
    void Start()
    {
        DataManager.RequestWinRank(da=> {
        });
    }

    void GetRankData(DataArgs da)
    {
    }
}
