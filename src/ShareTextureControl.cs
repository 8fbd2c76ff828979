using System.IO;
using UnityEngine;

/// <summary>
/// Makes the share picture: fills the share card of the current mode, renders it through its
/// camera into a 640x1138 texture and saves that as a PNG for the share SDKs.
/// </summary>
public class ShareTextureControl : MonoBehaviour
{
    static ShareTextureControl instance = null;

    public Camera shareCamera;
    /// <summary>
    /// One card per ShareTexturePlane.PlaneType: 经典 for mode 1, 对战 for mode 2.
    /// </summary>
    public ShareTexturePlane[] planes;

    void Awake()
    {
        instance = this;
    }

    public static Texture2D CreateTexture(bool qr)
    {
        ShareTexturePlane.PlaneType type = GameControl.ModeType == 2 ? ShareTexturePlane.PlaneType.对战 : ShareTexturePlane.PlaneType.经典;
        foreach (var plane in instance.planes)
        {
            plane.gameObject.SetActive(plane.planeType == type);
            if (plane.planeType == type)
            {
                plane.Refresh(qr);
            }
        }

        RenderTexture rt = new RenderTexture(640, 1138, 24);
        instance.shareCamera.targetTexture = rt;
        instance.shareCamera.Render();
        RenderTexture.active = rt;
        Texture2D texture = new Texture2D(640, 1138, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, 640, 1138), 0, 0);
        texture.Apply();
        instance.shareCamera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        // Each picture gets a new name; the previous file is deleted first.
        Global.ClearShareImage();
        Global.ShareImageName = Application.persistentDataPath + "/share" + Global.DT2UT(System.DateTime.Now) + ".png";
        File.WriteAllBytes(Global.ShareImageName, texture.EncodeToPNG());
        return texture;
    }
}
