/*
 * Caches downloaded head images on disk under persistentDataPath/headImage, named by the image
 * identifier with '/', ':' and '.' removed, so "a/b:c.d" becomes "abcd". SaveImage writes a PNG or
 * JPG file based on the response content type, and LoadImage looks for the .png file first, then
 * the .jpg.
 */
using System.IO;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class HeadImageBuff : MonoBehaviour
{
    private static string basePath = Application.persistentDataPath + "/headImage/";
    public static void SaveImage(string headima,
        WWW www)
    {
        headima =
            headima.Replace("/", string.Empty)
                .Replace(":", string.Empty)
                .Replace(".", string.Empty);
        if (!Directory.Exists(basePath))
            Directory.CreateDirectory(basePath);
        // The CONTENT-TYPE header must be present. Only image/png and image/jpeg are saved, and
        // the texture is re-encoded rather than written from the original bytes.
        string type = www.responseHeaders["CONTENT-TYPE"];
        string[] typepart = type.Split(new char[] { '/' });
        if (typepart[0] == "image")
        {
            Texture2D t2d = www.texture;
            if (t2d != null)
            {
                if (typepart[1].ToLower() == "png")
                {
                    File.WriteAllBytes(basePath + headima + ".png",
                        t2d.EncodeToPNG());
                }
                else if (typepart[1].ToLower() == "jpeg")
                    File.WriteAllBytes(basePath + headima + ".jpg",
                        t2d.EncodeToJPG());
            }
        }
    }

    public static Texture2D LoadImage(string headima)
    {
        Texture2D t2d = null;
        headima = headima.Replace("/", string.Empty).Replace(":", string.Empty).Replace(".", string.Empty);
        string path = basePath + headima;
        if (File.Exists(path + ".png"))
        {
            // The 0×0 texture is resized by LoadImage. If neither file exists, the method returns
            // null.
            t2d = new Texture2D(0, 0);
            t2d.LoadImage(File.ReadAllBytes(path + ".png"));
        }
        else if (File.Exists(path + ".jpg"))
        {
            t2d = new Texture2D(0, 0);
            t2d.LoadImage(File.ReadAllBytes(path + ".jpg"));
        }
        return t2d;
    }
}
