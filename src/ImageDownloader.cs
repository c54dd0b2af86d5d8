using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hands each requested picture to its callback on the next frame. There is no network here, so a
/// link of any kind, or none, gives a blank sprite named after the link.
/// </summary>
public class ImageDownloader : GenericSingletonClass<ImageDownloader>
{
    public void DownloadImageFromLink(string url, Action<Sprite> onDownloaded)
    {
        StartCoroutine(DownloadImageIE(url, onDownloaded));
    }

    private IEnumerator DownloadImageIE(string url, Action<Sprite> onDownloaded)
    {
        yield return null;

        Texture2D texture = new Texture2D(2, 2);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        sprite.name = url;
        onDownloaded(sprite);
    }
}
