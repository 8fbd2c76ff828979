using UnityEngine;

/// <summary>
/// Base of the three canvases. The canvases are laid out in 640x1136 reference units and scaled
/// to the screen, so a length in canvas units times these factors is a length in world units.
/// </summary>
public class MyCanvas : MonoBehaviour
{
    /// <summary>
    /// The canvas that the next spawned effect, countdown or fail form parents itself to.
    /// </summary>
    public static MyCanvas Main = null;

    public float widthScale
    {
        get
        {
            return Screen.width / 640f;
        }
    }

    public float heightScale
    {
        get
        {
            return Screen.height / 1136f;
        }
    }
}
