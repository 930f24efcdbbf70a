/*
 * Downloads an image from a URL and, on success, replaces the sprite of this object's Image. On
 * failure it only logs an error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WebImage : MonoBehaviour
{
    public Sprite defaultImage;

    public void Load(string url)
    {
        StartCoroutine(LoadImg(url));
    }
    IEnumerator LoadImg(string url)
    {
        
        WWW www = new WWW(url);
       
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error)) //如果下载完成就把下载好的图赋值给image
        {
            Texture2D texture2D = www.texture;

            // The sprite covers the whole texture and uses a bottom-left pivot of (0,0).
            GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));
        }
        else
        {
            Debug.LogError("下载图片失败");
        }
        www.Dispose();
    }
}
