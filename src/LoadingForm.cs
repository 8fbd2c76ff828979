using UnityEngine;
using DG.Tweening;

public class LoadingForm : Form
{
    public static LoadingForm instance = null;

    static int RequestCount = 0;

    void Awake()
    {
        base.Awake();
        instance = this;

    }

    void Update()
    {
        // Moved to the last sibling every frame so it draws above forms opened after it.
        transform.SetAsLastSibling();
    }

    public static void Add()
    {
        if (instance != null)
        {
            RequestCount++;

        }
        else
        {
            PrefabManager.New("Form/LoadingForm");
            RequestCount = 1;
        }
    }

    public static void Sub()
    {
        if (instance != null)
        {
            if (RequestCount > 1)
            {
                RequestCount--;

            }
            else
            {
                Destroy(instance.gameObject);
                RequestCount = 0;
            }
        }
        else
        {
            RequestCount = 0;
        }
    }
}
