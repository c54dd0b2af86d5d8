/*
 * Runs the download as a coroutine on this object. On an error it logs and never calls the
 * callback. Otherwise it wraps the whole texture in a sprite pivoted at its center, at 100 pixels
 * per unit.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Downloads the picture at a link and hands it to the callback as a sprite.
/// </summary>
public class ImageDownloader : GenericSingletonClass<ImageDownloader>
{
    public void DownloadImageFromLink(string url, Action<Sprite> onDownloaded)
    {
        StartCoroutine(DownloadImageIE(url, onDownloaded));
    }

    private IEnumerator DownloadImageIE(string url, Action<Sprite> onDownloaded)
    {
        // The using block disposes the request on both the early exit and the normal path.
        using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
        {
            yield return request.SendWebRequest();
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("DownloadImageFromLink " + url + " " + request.error);
                yield break;
            }
            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            onDownloaded(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f));
        }
    }
}
