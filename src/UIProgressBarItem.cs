/*
 * Drives a horizontal progress bar whose fill RectTransform is shrunk with a negative width delta.
 * The full bar width is captured at Start, and a fraction p is drawn by animating the delta to -(1
 * - p) * width over one second. Alongside the fill, a number label counts up with DOTween for
 * premium users or shows "--" otherwise. SetValue(float, int) shows a raw amount and keeps a
 * minimum visible fill; SetValue(float) shows a percentage. The fill colour comes from a fixed hex
 * table chosen by an inspector enum.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBarItem : MonoBehaviour
{
    private enum StyleColor {
        RED,
        ORANGE,
        GREEN,
        TURQUOISE,
        YELLOW,
        BLUE,
        LIGHTBLUE,
        DarkRed
    }

    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    [SerializeField]
    private Image m_FillerImage;

    [SerializeField]
    private RectTransform m_BarRect;

    [SerializeField]
    private Text m_AmountText;

    [SerializeField]
    private StyleColor m_FillColorStyle;

    private float animationDuration = 3;

    private Tween targetAmountTextTween;
    private Tween fillAmountTween;

    private int targetAmount;

    private static string redColor = "#E84613FF";
    private static string orangeColor = "#F7893EFF";
    private static string greenColor = "#B7DD40FF";
    private static string turquiseColor = "#86D0E2FF";
    private static string yellowColor = "#FFBF31FF";
    private static string blueColor = "#3B5998FF";
    private static string lightBlueColor = "#29ABE2FF";
    private static string darkRedColor = "#8E0041FF";

    /// <summary>
    /// Full bar width, read in Start. Until then it is 0, so the size calculations produce a delta
    /// of 0.
    /// </summary>
    private float _sizeOfBar;

    private void Start()
    {
        // The width must be read before ResetValues, which uses it to collapse the fill.
        _sizeOfBar = m_BarRect.rect.width;
        ResetValues();
        m_FillerImage.color = GetItemSelectedColor();
    }

    public void SetRandomValue()
    {
        // Gives a random fraction from 0 to 1 and an amount from 0 to 999.
        SetProgressBar(Random.Range(0, 1f), Random.Range(0, 1000));
    }

    public void SetValue(float percantage, int amount)
    {
        m_FillerImage.color = GetItemSelectedColor();
        SetProgressBar(percantage, amount);
    }

    public void SetValue(float percantage)
    {
        // Unlike the two-argument overload, this one does not refresh the fill colour.
        SetProgressBarAsPercentage(percantage);
    }

    private void SetProgressBarAsPercentage(float percantage)
    {
        ResetValues();
        // Only the upper bound is capped. For example, 0.42 gives the label "%42", and on a
        // 500-wide bar a width delta of -0.58 * 500 = -290.
        percantage = Mathf.Min(percantage, 1);
        // Truncates, so 0.999 becomes 99.
        int percantageOfBar = (int)(percantage * 100);

        float currentSizeOfBar = -(1 - percantage) * _sizeOfBar;

        // The fill animates over one second, while the number counts for animationDuration
        // seconds.
        m_FillerImage.GetComponent<RectTransform>().DOSizeDelta(new Vector2(currentSizeOfBar, 0), 1);

        if (!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            m_AmountText.text = "--";
        }
        else
        {
            UpdateTargetAmountText(percantageOfBar, "%");
        }
    }

    private void SetProgressBar(float percantage, int amount)
    {
        ResetValues();

        //Avoid to look as empty bar
        percantage = Mathf.Max(percantage, 0.05f);

        // Clamped to the range 0.05 to 1, so an input of 0 still draws 5%, a delta of -0.95 *
        // width.
        percantage = Mathf.Min(percantage, 1);

        float currentSizeOfBar = -(1 - percantage) * _sizeOfBar;

        m_FillerImage.GetComponent<RectTransform>().DOSizeDelta(new Vector2(currentSizeOfBar, 0), 1);
        if (!GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            m_AmountText.text = "--";
        }
        else
        {
            UpdateTargetAmountText(amount);
        }
    }

    private void ResetValues()
    {
        // Subtracting the full bar width collapses the fill before a new animation starts.
        m_FillerImage.GetComponent<RectTransform>().sizeDelta = new Vector2(-_sizeOfBar, 0);
        targetAmountTextTween.Kill();
        fillAmountTween.Kill();

        m_AmountText.text = string.Empty;
        // Resetting to 0 makes the next count start from zero.
        targetAmount = 0;
    }

    private void UpdateTargetAmountText(int finalValue, string prefix = "")
    {
        // Caps the shown number at the controller's MaxGameScore. The cap also applies to
        // percentages.
        finalValue = Mathf.Min(finalValue, FirebaseController.Instance.StaticValues.MaxGameScore);

        // Counts targetAmount from its current value to finalValue, and OnUpdate writes each step
        // to the label.
        targetAmountTextTween = DOTween.To(() => targetAmount, x => targetAmount = x, finalValue, animationDuration).SetEase(m_EaseType);
        targetAmountTextTween.OnUpdate(() =>
        {
            if (string.IsNullOrEmpty(prefix))
            {
                m_AmountText.text = targetAmount.ToString();
            }
            else
            {
                // The prefix comes first, giving text such as "%42".
                m_AmountText.text = string.Format("{0}{1}", prefix, targetAmount.ToString());
            }
        }).OnComplete(() =>
        {
        });
    }

    private Color GetItemSelectedColor()
    {
        // Starts from white, and each enum case replaces it with the colour parsed from its hex
        // string.
        Color currentColor = Color.white;
        bool isColorOverriden = false;

        switch (m_FillColorStyle)
        {
            case StyleColor.BLUE:
                isColorOverriden = ColorUtility.TryParseHtmlString(blueColor, out currentColor);
                break;
            case StyleColor.GREEN:
                isColorOverriden = ColorUtility.TryParseHtmlString(greenColor, out currentColor);
                break;
            case StyleColor.LIGHTBLUE:
                isColorOverriden = ColorUtility.TryParseHtmlString(lightBlueColor, out currentColor);
                break;
            case StyleColor.ORANGE:
                isColorOverriden = ColorUtility.TryParseHtmlString(orangeColor, out currentColor);
                break;
            case StyleColor.RED:
                isColorOverriden = ColorUtility.TryParseHtmlString(redColor, out currentColor);
                break;
            case StyleColor.TURQUOISE:
                isColorOverriden = ColorUtility.TryParseHtmlString(turquiseColor, out currentColor);
                break;
            case StyleColor.YELLOW:
                isColorOverriden = ColorUtility.TryParseHtmlString(yellowColor, out currentColor);
                break;
            case StyleColor.DarkRed:
                isColorOverriden = ColorUtility.TryParseHtmlString(darkRedColor, out currentColor);
                break;
        }

        return currentColor;
    }
}
