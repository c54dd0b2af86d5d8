/*
 * One row of a game's score list, styled by an ItemTypes value. SetItem sets whether the
 * best-score marker shows, the text colours, the rank label and the score. It then picks the rank
 * background sprite and fill colour by the enum's integer value. The Current and CurrentAndBest
 * rows also animate their fill from empty to full.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIGameStatasScoreItem : MonoBehaviour
{

    [SerializeField]
    private Image m_RankBackground;
    [SerializeField]
    private Image m_FillImage;

    [SerializeField]
    private Text m_ScoreText;
    [SerializeField]
    private Text m_RankText;

    [SerializeField]
    private GameObject m_BestScoreObject;

    /// <summary>
    /// Both lists are indexed by (int)ItemTypes, so each needs five entries in enum order:
    /// Standart, Current, BestScore, Empty, CurrentAndBest.
    /// </summary>
    [SerializeField]
    private List<Sprite> m_RankBackgrounds;
    [SerializeField]
    private List<Color> m_ScoreBackgroundColors;

    public void SetItem(ItemTypes type, int rank, int score)
    {
        switch (type)
        {
            case ItemTypes.BestScore:
            {
                m_BestScoreObject.SetActive(true);
                    m_RankText.color = Color.white;
                    m_ScoreText.color = Color.white;
            }
                break;

            case ItemTypes.Standart:
            case ItemTypes.Empty:
            {
                m_BestScoreObject.SetActive(false);
                m_RankText.color = Color.black;
                m_ScoreText.color = Color.black;
            }
                break;

            case ItemTypes.Current:
            {               
                    m_BestScoreObject.SetActive(false);
                m_RankText.color = Color.white;
                m_ScoreText.color = Color.white;
                StartFillingCurrentItem();
            }
                break;

            case ItemTypes.CurrentAndBest:
            {
                m_BestScoreObject.SetActive(true);
                m_RankText.color = Color.white;
                m_ScoreText.color = Color.white;
                StartFillingCurrentItem();
            }
                break;
        }


        // The rank passed in is zero-based, so rank 0 shows "1".
        m_RankText.text = (rank + 1).ToString();

        // Empty rows show "-" whatever score is passed.
        if (type == ItemTypes.Empty)
        {
            m_ScoreText.text = "-";
        }
        else
        {
            m_ScoreText.text = score.ToString();
        }

        m_RankBackground.sprite = m_RankBackgrounds[(int)type];
        m_FillImage.color = m_ScoreBackgroundColors[(int)type];
    }

    void StartFillingCurrentItem()
    {

        m_FillImage.fillAmount = 0f;
        // The fill is first reset to zero, then runs to full over 1.5 seconds with an in-out sine
        // ease.
        m_FillImage.DOFillAmount(1f, 1.5f).SetEase(Ease.InOutSine);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// These values are used as list indexes, so reordering them changes which sprite and colour
    /// each type gets.
    /// </summary>
    public enum ItemTypes
    {
        Standart,
        Current,
        BestScore,
        Empty,
        CurrentAndBest
    }
}
