/*
 * Draws one segment of a line chart across a series of plays. A final dot is placed at a height
 * proportional to this entry's score or inverted rank, and a connector image is moved to the
 * previous entry's height, rotated toward the dot and stretched to span the gap.
 * SetProgressLineItem plots scores against the controller's MaxGameScore; SetGlobalRankLineItem
 * plots ranks against the category's total player count, so rank 1 sits near the top. When the
 * parent chart registered through SetParentListener raises its peak event, the item whose starting
 * time matches shows its peak label and every other item hides it. The last arguments are saved,
 * so pressing Y plots the item again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressLineItem : MonoBehaviour
{
    /// <summary>
    /// Compared with the starting time passed by the parent's peak event to decide whether this
    /// item is the peak.
    /// </summary>
    private string m_StartingTime = string.Empty;

    [SerializeField]
    private Image m_FinalDotImage;

    [SerializeField]
    private Image m_MediumDotsImage;

    [SerializeField]
    private UIProgressLineItemPeakPoint m_PeakPointItem;

    [SerializeField]
    private Text m_BottomOrderText;

    /// <summary>
    /// Index 0 is used when the entry did not improve and index 1 when it did, so at least two
    /// sprites are required.
    /// </summary>
    [SerializeField]
    private List<Sprite> m_FinalScoreSprites;

    /// <summary>
    /// Vertical offsets for the connector: the plain values are used when the line goes down, and
    /// the Negatif values when it goes up or stays level. The angle offsets are added to the
    /// computed rotation in the same way.
    /// </summary>
    [SerializeField]
    private float m_MediumDotsYOffset = 5;
    [SerializeField]
    private float m_MediumDotsYOffsetNegatif = 10;

    [SerializeField]
    private float m_MediumDotsAngleOffset;

    [SerializeField]
    private float m_MediumDotsAngleOffsetNegatif = 3;

    private int m_ItemScore;
    private UIProgressScoreItem m_parentProgress;
    private UIProgressRankItem m_parentRank;

    int savedorderNumber;
    int savedpreviousScore;
    GameCategories savedgameCategory;
    /// <summary>
    /// Y replays the rank plot only when this is not -1, meaning a rank call was made with a real
    /// previous rank. Otherwise it replays the score plot.
    /// </summary>
    int savedpreviousRank = -1;

    [SerializeField]
    private int testScore = 200;

    private void Start()
    {
    }

    void Update()
    {
        // Pressing Y plots the item again from the saved arguments.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            if (savedpreviousRank != -1)
            {
                SetGlobalRankLineItem(savedorderNumber, savedpreviousRank, m_ItemScore, m_StartingTime, savedgameCategory);
            }
            else
            {
                SetProgressLineItem(savedorderNumber, savedpreviousScore, m_ItemScore, m_StartingTime);
            }
        }
    }

    public void SetParentListener(UIProgressScoreItem parentProgress)
    {
        m_parentProgress = parentProgress;
        // OnDestroy removes this subscription.
        m_parentProgress.OnPeakItemSet += ParentProgress_OnPeakItemSet;
    }
    public void SetParentListener(UIProgressRankItem parentRank)
    {
        m_parentRank = parentRank;
        m_parentRank.OnPeakItemSet += ParentProgress_OnPeakItemSet;
    }

    /// <summary>
    /// minAmount is not used. The ratio is amount / maxAmount clamped to 0–1: 300 of 1000 gives
    /// 0.3, 1500 gives 1, and a negative amount gives 0.
    /// </summary>
    private float NormalizedRatio(int amount, int maxAmount, int minAmount)
    {
        float ratio = (float)amount / (float)maxAmount;
        ratio = Mathf.Min(ratio, 1);
        ratio = Mathf.Max(ratio, 0);
        return ratio;
    }
    public void SetProgressLineItem(int orderNumber, int previousScore, int score, string startingTime)
    {
        m_StartingTime = startingTime;
        m_ItemScore = score;

        savedorderNumber = orderNumber;
        savedpreviousScore = previousScore;
        bool isBetter = false;
        m_BottomOrderText.text = orderNumber.ToString();
        // A previous score of -1 marks the first entry, which counts as better.
        if (previousScore < score || previousScore == -1) { isBetter = true; }
        float h = gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float w = gameObject.GetComponent<RectTransform>().sizeDelta.x;

        if (isBetter) { m_FinalDotImage.sprite = m_FinalScoreSprites[1]; } else { m_FinalDotImage.sprite = m_FinalScoreSprites[0]; }
        HidePeak();

        float ratio = NormalizedRatio(score, FirebaseController.Instance.MaxGameScore, 0);

        // For example, a height of 200 and a ratio of 0.3 put the dot at y 60.
        float y = h * ratio;
        m_FinalDotImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);

        // With no previous score there is nothing to connect, so the connector is hidden.
        if (previousScore >= 0)
        {
            float previousScoreRatio = NormalizedRatio(previousScore, FirebaseController.Instance.MaxGameScore, 0);
            Vector2 difVector;
            float height = 1;
            // Falling score: the connector starts at the previous height plus m_MediumDotsYOffset.
            if (previousScore > score)
            {
                float y2 = h * previousScoreRatio;
                m_MediumDotsImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y2 + m_MediumDotsYOffset);
                // The vector from connector to dot, in local positions, is turned into an angle
                // with Atan2 and converted to degrees.
                difVector = (Vector2)m_FinalDotImage.GetComponent<Transform>().localPosition - (Vector2)m_MediumDotsImage.GetComponent<Transform>().localPosition;
                float angle = Mathf.Atan2(difVector.y, difVector.x);
                float angleInDegrees = angle * Mathf.Rad2Deg;
                m_MediumDotsImage.transform.eulerAngles = new Vector3(0, 0, angleInDegrees + m_MediumDotsAngleOffset);
                // Connector length is the hypotenuse of 90% of the item width and 90% of the
                // vertical gap. For example, with w 100, h 200 and ratios 0.8 and 0.3, it is
                // sqrt(90² + 90²) ≈ 127.3.
                height = Mathf.Sqrt(Mathf.Pow(w * 0.9f, 2) + Mathf.Pow((previousScoreRatio - ratio) * h * 0.9f, 2));
            }
            else
            {
                float y2 = h * previousScoreRatio;
                m_MediumDotsImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y2 + m_MediumDotsYOffsetNegatif);
                difVector = (Vector2)m_FinalDotImage.GetComponent<Transform>().localPosition - (Vector2)m_MediumDotsImage.GetComponent<Transform>().localPosition;
                float angle = Mathf.Atan2(difVector.y, difVector.x);
                float angleInDegrees = angle * Mathf.Rad2Deg;
                m_MediumDotsImage.transform.eulerAngles = new Vector3(0, 0, angleInDegrees + m_MediumDotsAngleOffsetNegatif);
                height = Mathf.Sqrt(Mathf.Pow(w * 0.9f, 2) + Mathf.Pow((ratio - previousScoreRatio) * h * 0.9f, 2));
            }
            // Only the width is set to the computed length; the thickness stays unchanged.
            m_MediumDotsImage.GetComponent<RectTransform>().sizeDelta = new Vector2(height, m_MediumDotsImage.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
            m_MediumDotsImage.gameObject.SetActive(false);
        }
    }
    public void SetGlobalRankLineItem(int orderNumber, int previousRank, int rank, string startingTime, GameCategories gameCategory)
    {
        m_StartingTime = startingTime;
        m_ItemScore = rank;

        savedorderNumber = orderNumber;
        savedpreviousRank = previousRank;
        savedgameCategory = gameCategory;
        bool isBetter = false;
        m_BottomOrderText.text = orderNumber.ToString();
        // A lower rank number is better, and a previous rank of -1 (first entry) counts as better.
        if (previousRank > rank || previousRank == -1) { isBetter = true; }
        float h = gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float w = gameObject.GetComponent<RectTransform>().sizeDelta.x;

        if (isBetter) { m_FinalDotImage.sprite = m_FinalScoreSprites[1]; } else { m_FinalDotImage.sprite = m_FinalScoreSprites[0]; }
        HidePeak();

        // Inverted, so rank 1 of 1000 gives 0.999, near the top, and rank 1000 gives 0, at the
        // bottom.
        float ratio = 1 - NormalizedRatio(rank, FirebaseController.Instance.TotalPlayerAmountOnGivenGameCategory(gameCategory), 0);

        float y = h * ratio;
        m_FinalDotImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);

        if (previousRank >= 0)
        {
            float previousScoreRatio = 1 - NormalizedRatio(previousRank, FirebaseController.Instance.TotalPlayerAmountOnGivenGameCategory(gameCategory), 0);
            Vector2 difVector;
            float height = 1;
            // previousRank <= rank means the rank stayed the same or got worse, so the line goes
            // down and uses the same offsets as a falling score.
            if (previousRank <= rank)
            {
                float y2 = h * previousScoreRatio;
                m_MediumDotsImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y2 + m_MediumDotsYOffset);
                // Unlike the score plot, this uses world positions, so the angle includes any
                // scale of the parent canvas.
                difVector = (Vector2)m_FinalDotImage.GetComponent<RectTransform>().position - (Vector2)m_MediumDotsImage.GetComponent<RectTransform>().position;
                float angle = Mathf.Atan2(difVector.y, difVector.x);
                float angleInDegrees = angle * Mathf.Rad2Deg;
                m_MediumDotsImage.transform.eulerAngles = new Vector3(0, 0, angleInDegrees + m_MediumDotsAngleOffset);
                height = Mathf.Sqrt(Mathf.Pow(w * 0.9f, 2) + Mathf.Pow((previousScoreRatio - ratio) * h * 0.9f, 2));
            }
            else
            {
                float y2 = h * previousScoreRatio;
                m_MediumDotsImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y2 + m_MediumDotsYOffsetNegatif);
                difVector = (Vector2)m_FinalDotImage.GetComponent<RectTransform>().position - (Vector2)m_MediumDotsImage.GetComponent<RectTransform>().position;
                float angle = Mathf.Atan2(difVector.y, difVector.x);
                float angleInDegrees = angle * Mathf.Rad2Deg;
                m_MediumDotsImage.transform.eulerAngles = new Vector3(0, 0, angleInDegrees + m_MediumDotsAngleOffsetNegatif);
                height = Mathf.Sqrt(Mathf.Pow(w * 0.9f, 2) + Mathf.Pow((ratio - previousScoreRatio) * h * 0.9f, 2));
            }
            m_MediumDotsImage.GetComponent<RectTransform>().sizeDelta = new Vector2(height, m_MediumDotsImage.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
            m_MediumDotsImage.gameObject.SetActive(false);
        }
    }

    private void HidePeak()
    {
        m_PeakPointItem.gameObject.SetActive(false);
    }

    private void ShowAsPeak()
    {
        m_PeakPointItem.gameObject.SetActive(true);
        // The label shows m_ItemScore, which holds the rank when the item was set by
        // SetGlobalRankLineItem.
        m_PeakPointItem.SetPeakText(m_ItemScore.ToString());
    }

    private void ParentProgress_OnPeakItemSet(string startingTime)
    {
        if (startingTime == m_StartingTime)
        {
            ShowAsPeak();
        }
        else
        {
            HidePeak();
        }
    }

    /// <summary>
    /// Unsubscribes from whichever parent was registered, so a destroyed item gets no further peak
    /// callbacks.
    /// </summary>
    private void OnDestroy()
    {
        if (m_parentProgress != null)
        {
            m_parentProgress.OnPeakItemSet -= ParentProgress_OnPeakItemSet;
        }
        if (m_parentRank != null)
        {
            m_parentRank.OnPeakItemSet -= ParentProgress_OnPeakItemSet;
        }
    }
}
