/*
 * Shows an overlay on the UI canvas that stays invisible for one second, then appears at 224/255
 * opacity while shrinking from five times to normal size over half a second. StartGame is ignored
 * until that tween completes; after that it switches StartUI to Mode1 and removes the overlay at
 * once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using UnityEngine.UI;

public class NewPlayerMask : MonoBehaviour
{
    Image image;
    private bool isAnim = true;

    void Awake()
    {
        transform.SetParent(UICanvas.instance.transform, false);
        transform.localPosition = new Vector3(125, -40, 0);

        image = GetComponent<Image>();
    }

    // Use this for initialization
    IEnumerator Start () {
        
        image.color = Color.clear;
        yield return new WaitForSeconds(1);
        image.color = new Color(1, 1, 1, 224 / 255f);
        transform.DOScale(Vector3.one, 0.5f).ChangeStartValue(Vector3.one * 5f).OnComplete(delegate
        {
            isAnim = false;
        });
    }
    
    public void StartGame()
    {
        if (isAnim) return;
        StartUI.instance.Mode1();
        DestroyImmediate(this.gameObject);
    }

    public static void Create()
    {
        PrefabManager.New("NewPlayerMask");
    }
}
