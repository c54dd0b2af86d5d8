/*
 * Fills one leaderboard row with a username, score, rank and optional photo. Both SetItem
 * overloads share the same name, order and score setters. One overload takes a photo URL, adds
 * size parameters to it and fetches the image through ImageDownloader; the other takes a ready
 * sprite. The score is set after the order because a zero score on the player's own row hides the
 * rank block that SetOrder may have just shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICompetitorsItem : MonoBehaviour
{
    [SerializeField]
    private Image m_Photo;
    [SerializeField]
    private Text m_UsernameText;
    [SerializeField]
    private Text m_ScoreText;
    [SerializeField]
    private Text m_OrderText;

    [SerializeField]
    private GameObject m_OrderParent;

    public void SetItem(string username, int score, int order, string photoUrl = "", bool isOwnScore = false)
    {
        SetUsername(username);
        SetOrder(order);
        SetScore(score, isOwnScore);

        if (!string.IsNullOrEmpty(photoUrl))
        {
            DownloadFacebookPhoto(photoUrl);
        }
    }

    public void SetItem(string username, int score, int order, Sprite photo = null, bool isOwnScore = false)
    {
        SetUsername(username);
        SetOrder(order);
        SetScore(score, isOwnScore);
        SetPhotoSprite(photo);
    }

    public void SetCurrentPlayerUsername(string username)
    {
        SetUsername(username);
    }

    void SetUsername(string username)
    {
        m_UsernameText.text = username;
    }

    void SetOrder(int order)
    {
        // An order of -1 hides the rank, and any other value is clamped to at least 1, so 0 or -5
        // shows "1".
        if (order == -1)
        {
            m_OrderParent.SetActive(false);
        }
        else
        {
            m_OrderParent.SetActive(true);
            m_OrderText.text = Mathf.Max(1, order).ToString();
        }
    }

    void SetScore(int score, bool isOwnScore = false)
    {
        if (isOwnScore)
        {
            // On the player's own row, a score of zero shows "-" and hides the rank as well.
            if (score == 0)
            {
                m_ScoreText.text ="-";
                m_OrderParent.SetActive(false);
            }
            else
            {
                m_ScoreText.text = score.ToString();
            }
        }
        else
        {
            m_ScoreText.text = score.ToString();
        }
    }

    void SetPhotoSprite(Sprite photo)
    {
        if (photo != null && m_Photo != null)
        {
            m_Photo.sprite = photo;
            m_Photo.gameObject.SetActive(true);
        }
    }

    private void DownloadFacebookPhoto(string url)
    {
        // Width and height both take the remotely configured size, so a size of 100 appends
        // "?width=100&height=100".
        string photoUrl = url + "?width=" + FirebaseRemoteConfigController.Instance.FacebookPhotoSize + "&height=" + FirebaseRemoteConfigController.Instance.FacebookPhotoSize;
        // The downloaded sprite is passed to SetPhotoSprite, which ignores a null sprite and a
        // missing image field.
        ImageDownloader.Instance.DownloadImageFromLink(photoUrl, SetPhotoSprite);
    }
}
