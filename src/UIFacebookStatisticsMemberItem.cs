/*
 * Fills one statistics row with a username, score and rank as plain text. The photo is set and
 * shown only when a sprite is given; a null photo leaves whatever image and visibility the row
 * already had.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookStatisticsMemberItem : MonoBehaviour
{
    [SerializeField]
    private Image m_Photo;
    [SerializeField]
    private Text m_UsernameText;
    [SerializeField]
    private Text m_ScoreText;
    [SerializeField]
    private Text m_OrderText;


    public void SetItem(string username, int score, int order, Sprite photo = null )
    {
        m_UsernameText.text = username;
        m_ScoreText.text = score.ToString();
        m_OrderText.text = order.ToString();

        if (photo != null)
        {
            m_Photo.sprite = photo;
            m_Photo.gameObject.SetActive(true);
        }
    }


}
