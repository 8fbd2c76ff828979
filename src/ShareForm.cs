using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShareForm : Form
{

    public static ShareForm instance = null;

    public static GameObject PREFAB;

    public Image shareSprite;
    public GameObject white;
    public GameObject buttons;

    void Awake()
    {
        base.Awake();
        instance = this;

    }

    public static void Create()
    {
        PrefabManager.New("Form/ShareForm");
    }

    void Start()
    {
        

        buttons.SetActive(false);
        shareSprite.gameObject.SetActive(false);
        white.GetComponent<CanvasGroup>().DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(ShowScreenShot);

    }

    void ShowScreenShot()
    {
        white.SetActive(false);
        shareSprite.gameObject.SetActive(true);
        shareSprite.transform.localScale = new Vector3(1, 1, 1);
        shareSprite.sprite = Sprite.Create(ShareTextureControl.CreateTexture(false), new Rect(0, 0, 640, 1138), Vector2.zero);
        shareSprite.transform.DOScale(0.8f, 0.3f).SetEase(Ease.Linear).OnComplete(ShowButton);
    }

    void ShowButton()
    {
        buttons.SetActive(true);
    }


    public void CloseShareForm()
    {
        Close();
        TryAgainForm.Create();
    }

    public void Share()
    {
        // After a share, this opens TryAgainForm and credits the reward through that form's
        // instance, which must already be set by the time the call is made.
        LORVOTEC.instance.Share(delegate { CloseShareForm(); TryAgainForm.instance.refreshShare(); });
    }
}
