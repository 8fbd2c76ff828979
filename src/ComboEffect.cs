/*
 * Shows a short burst effect on the UI canvas, tinted to match a block type. Create spawns the
 * prefab by name, then positions and colours whatever the static instance points to, which Awake
 * sets to the newest effect. Awake also reparents the effect to the UI canvas. Start scales the
 * effect up from zero while a chain of fades takes it to zero alpha, and then it destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComboEffect : MonoBehaviour {

    /// <summary>
    /// Holds the most recently awakened effect, so Create configures that one.
    /// </summary>
    private static ComboEffect instance = null;

    public CanvasGroup CG;
    public Image image1;
    public Image image2;

    private void Awake()
    {
        instance = this;
        CG = GetComponent<CanvasGroup>();
        // Passing false keeps the prefab's local position and scale relative to the canvas instead
        // of preserving its world placement.
        transform.SetParent(UICanvas.instance.transform, false);
    }

	// Use this for initialization
	void Start () {
        CG.alpha = 1;
        // ChangeStartValue(0) makes the scale grow from zero to 1.1 over 0.1 s.
        transform.DOScale(1.1f, 0.1f).ChangeStartValue(0);
        // The fades step alpha 1 → 0.4 → 0.3 → 0, each over 0.1 s, so the effect lasts about 0.3 s
        // before it is destroyed.
        CG.DOFade(0.4f, 0.1f).OnComplete(()=> {
            CG.DOFade(0.3f, 0.1f).OnComplete(()=> {
                transform.DOScale(1f, 0.1f);
                CG.DOFade(0f, 0.1f).OnComplete(()=> {
                    Destroy(gameObject);
                });
            });
        });
	}

    public static void Create(Vector3 position, Block.BlockType bt)
    {
        PrefabManager.New("ComboEffect");
        instance.transform.position = position;
        // The type is shifted up by one before matching, so a value one below `one` picks the
        // `one` colours. A shifted value with no case leaves the prefab's own colours.
        switch ((Block.BlockType)((int)bt + 1))
        {
            case Block.BlockType.one:
                // Both layers share the same RGB, but image2 gets alpha 56 against image1's 88, so
                // the second layer is fainter.
                instance.image1.color = new Color32(245, 99, 84, 88);
                instance.image2.color = new Color32(245, 99, 84, 56);
                break;
            case Block.BlockType.two:
                instance.image1.color = new Color32(133, 138, 246, 88);
                instance.image2.color = new Color32(133, 138, 246, 56);
                break;
            case Block.BlockType.three:
                instance.image1.color = new Color32(255, 227, 35, 88);
                instance.image2.color = new Color32(255, 227, 35, 56);
                break;
            case Block.BlockType.four:
                instance.image1.color = new Color32(130, 228, 82, 88);
                instance.image2.color = new Color32(130, 228, 82, 56);
                break;
            case Block.BlockType.five:
                instance.image1.color = new Color32(253, 138, 178, 88);
                instance.image2.color = new Color32(253, 138, 178, 56);
                break;
            case Block.BlockType.six:
                instance.image1.color = new Color32(76, 207, 235, 88);
                instance.image2.color = new Color32(76, 207, 235, 56);
                break;
            case Block.BlockType.seven:
                instance.image1.color = new Color32(255, 255, 255, 88);
                instance.image2.color = new Color32(255, 255, 255, 56);
                break;
        }
    }

}
