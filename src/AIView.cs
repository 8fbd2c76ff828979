using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AIView : MonoBehaviour
{
    public static AIView instance = null;

    public GameObject aiCanvas;
    public Text timeView;

    public Text name;
    public Text city;
    public Text distance;

    CanvasGroup CG;

    public bool isShow = false;

    void Awake()
    {
        instance = this;
        CG = GetComponent<CanvasGroup>();
    }
    // Use this for initialization
    void Start()
    {
        Close();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows remaining seconds as m:ss; 125.7 gives 2:05.
        timeView.text = (int)(GameControl.residualTime / 60) + ":" + ((int)(GameControl.residualTime % 60)).ToString("00");
    }

    /// <summary>
    /// Fades out over 0.6 s, then hides both the view and the opponent canvas; isShow turns false
    /// only at the end. Each of Close and Show stops the other's fade first.
    /// </summary>
    public void Close()
    {
        CG.DOKill();
        CG.alpha = 1;
        CG.DOFade(0, 0.6f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            aiCanvas.SetActive(false);
            this.isShow = false;
        });
    }


    /// <summary>
    /// Turns the canvas on first so the fade in can be seen; isShow turns true only once it is
    /// fully faded in.
    /// </summary>
    public void Show()
    {
        aiCanvas.SetActive(true);
        gameObject.SetActive(true);
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1, 0.6f).OnComplete(() =>
        {
            this.isShow = true;
        });
    }

    public void Refresh()
    {
        name.text = NameManager.GetRandomName();
        if (CityManager.isInit)
        {
            CityInfo my = CityManager.MyCityInfo;
            CityInfo rcity = CityManager.RandomCity;
            city.text = rcity.Name;
            // The shown distance is at least 1.
            distance.text = Mathf.Max(1, CityManager.GetRandomDistance(my.Loaction, rcity.Loaction)).ToString("0");
        }
        else
        {
            CityInfo rcity = CityManager.RandomCity;
            city.text = rcity.Name;
            distance.text = "未知";
        }
    }
}
