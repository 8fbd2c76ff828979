/*
 * Cycles a label through one, two and three trailing dots, 0.6 seconds each, from Start onward.
 * The loop has no exit and ends only when the coroutine stops, such as when the object is disabled
 * or destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReconnectAnim : MonoBehaviour
{
    public Text ReconnectexText;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(ReConnectingAnim());
    }

    // Update is called once per frame
    void Update()
    {
    }


    private IEnumerator ReConnectingAnim()
    {
        while (true)
        {
            ReconnectexText.text = "正在重新连接.";
            yield return new WaitForSeconds(0.6f);
            ReconnectexText.text = "正在重新连接..";
            yield return new WaitForSeconds(0.6f);
            ReconnectexText.text = "正在重新连接...";
            yield return new WaitForSeconds(0.6f);
        }
    }
}
