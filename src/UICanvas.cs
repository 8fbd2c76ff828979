/*
 * Exposes the player-side canvas through a static instance; WidthScale and HeightScale read the
 * inherited scales from it, so they work only after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvas : MyCanvas
{

    public static UICanvas instance;
    private void Awake()
    {
        instance = this;
    }
    
    public static float WidthScale{ get { return instance.widthScale; } }
    public static float HeightScale{ get { return instance.heightScale; } }
}
