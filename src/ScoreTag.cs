using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A "+N" over a scoring cell that rises and fades out, then removes itself.
/// </summary>
public class ScoreTag : MonoBehaviour
{
    public static GameObject PREFAB = null;

    private void Awake()
    {
        transform.SetParent(UICanvas.instance.transform, false);
    }

    public static void Create(Vector3 position, string text)
    {
        ScoreTag st = Instantiate(PREFAB).GetComponent<ScoreTag>();
        st.GetComponent<Text>().text = text;
        st.transform.position = position;
        // Rises 60 canvas units over 0.8 s while it fades.
        st.transform.DOMove(position + Vector3.up * 60 * UICanvas.HeightScale, 0.8f).ChangeStartValue(position);
        st.GetComponent<CanvasGroup>().DOFade(0, 0.8f).ChangeStartValue(1).SetEase(Ease.Linear).OnComplete(() => {
            Destroy(st.gameObject);
        });
    }
}
