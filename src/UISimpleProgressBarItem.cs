/*
 * Fills a horizontal bar to a fraction and counts a number up beside it, coloring the filler from
 * a preset style. Start records the bar's width and collapses the filler. Each SetValue then
 * resets, tweens the filler's sizeDelta toward the target over one second and counts the text up
 * from zero over three seconds. The amount overload also reapplies the style color, and the
 * percentage overload shows the fraction as a percent.
 */
using OPS.Obfuscator.Attribute;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISimpleProgressBarItem : MonoBehaviour
{
    [SerializeField]
    private Image m_FillerImage;
    [SerializeField]
    private RectTransform m_BarRect;
    [SerializeField]
    private Text m_AmountText;
    [SerializeField]
    private StyleColor m_FillColorStyle;
    
    [SerializeField]
    private Ease m_EaseType = Ease.OutExpo;

    private float animationDuration = 3f;
    
    private Tween targetAmountTextTween;
    private Tween fillAmountTween;

    private int targetAmount;
    
    /// <summary>
    /// Bar width captured in Start; fill targets are computed from it, so they depend on Start
    /// having run.
    /// </summary>
    private float _sizeOfBar;
    
    private void Start()
    {
        _sizeOfBar = m_BarRect.rect.width;
        ResetValues();
        m_FillerImage.color = GetItemSelectedColor();
    }
    
    public void SetValue(float percantage, int amount)
    {
        m_FillerImage.color = GetItemSelectedColor();
        this.SetProgressBar(percantage, amount);
    }

    public void SetValue(float percantage)
    {
        this.SetProgressBarAsPercentage(percantage);
    }

    private void SetProgressBarAsPercentage(float percantage)
    {
        ResetValues();
        // Clamped only above 1; 0.567 then shows as 56 after the truncating cast.
        percantage = Mathf.Min(percantage, 1.0f);

        var percentageOfBar = (int) (percantage * 100.0f);
        // The target x is minus the unfilled share of the width: with a 400-wide bar and 0.25 it
        // is -300, while 0 gives -400 and 1 gives 0.
        var sizeShouldBe = -(1.0f - percantage) * _sizeOfBar;
        fillAmountTween = m_FillerImage.GetComponent<RectTransform>().DOSizeDelta(new Vector2(sizeShouldBe, 0), 1f);
        
        // With the "%" prefix the text reads "%56".
        this.UpdateTargetAmountText(percentageOfBar, "%");
    }

    private void SetProgressBar(float percantage, int amount)
    {
        ResetValues();
        percantage = Mathf.Min(percantage, 1.0f);
    
        var sizeShouldBe = -(1.0f - percantage) * _sizeOfBar;

        fillAmountTween = m_FillerImage.GetComponent<RectTransform>().DOSizeDelta(new Vector2(sizeShouldBe, 0), 1f);
        
        this.UpdateTargetAmountText(amount, string.Empty);
    }

    /// <summary>
    /// Collapses the filler to -width at once, stops both tweens, clears the text and zeroes the
    /// counter, so each new value animates from empty.
    /// </summary>
    private void ResetValues()
    {
        m_FillerImage.GetComponent<RectTransform>().sizeDelta = new Vector2(-_sizeOfBar, 0);
        targetAmountTextTween.Kill();
        fillAmountTween.Kill();
        m_AmountText.text = string.Empty;
        targetAmount = 0;
    }

    /// <summary>
    /// Does not kill an earlier text tween itself; both callers reset first.
    /// </summary>
    private void UpdateTargetAmountText(int finalValue, string prefix = "")
    {
        targetAmountTextTween = DOTween.To(() => targetAmount, (x) => targetAmount = x, finalValue, animationDuration).SetEase(m_EaseType)
            .OnUpdate(() =>
            {
                // An empty prefix shows the bare number; otherwise the prefix and number are
                // joined with nothing between them.
                if (string.IsNullOrEmpty(prefix))
                {
                    m_AmountText.text = targetAmount.ToString();
                }
                else
                {
                    m_AmountText.text = string.Format("{0}{1}", prefix, targetAmount.ToString());;
                }
            }).OnComplete(() =>
            {
                
            });
    }

    [DoNotRename]
    private static string redColor = "#E34824FF";
    [DoNotRename]
    private static string orangeColor = "#F7893EFF";
    [DoNotRename]
    private static string greenColor = "#B7DD40FF";
    [DoNotRename]
    private static string turquiseColor = "#86D0E2FF";
    [DoNotRename]
    private static string yellowColor = "#FFBF31FF";
    [DoNotRename]
    private static string blueColor = "#3B5998FF";
    [DoNotRename]
    private static string lightBlueColor = "#29ABE2FF";
    [DoNotRename]
    private static string darkRedColor = "#8E0041FF";

    /// <summary>
    /// Serialized choice for m_FillColorStyle; each value has one static html color string above.
    /// </summary>
    private enum StyleColor
    {
        RED,
        ORANGE,
        GREEN,
        TURQUOISE,
        YELLOW,
        BLUE,
        LIGHTBLUE,
        DarkRed
    }
    
    private Color GetItemSelectedColor()
    {
        // White is returned when the style matches no case below.
        Color returnColor = Color.white;
        bool isSucceed = false;
        switch (m_FillColorStyle)
        {
            case StyleColor.BLUE:
                // Each case parses its html string into returnColor with ColorUtility.
                isSucceed = ColorUtility.TryParseHtmlString(blueColor, out returnColor);
                break;
            case StyleColor.GREEN:
                isSucceed = ColorUtility.TryParseHtmlString(greenColor, out returnColor);
                break;
            case StyleColor.LIGHTBLUE:
                isSucceed = ColorUtility.TryParseHtmlString(lightBlueColor, out returnColor);
                break;
            case StyleColor.ORANGE:
                isSucceed = ColorUtility.TryParseHtmlString(orangeColor, out returnColor);
                break;
            case StyleColor.RED:
                isSucceed = ColorUtility.TryParseHtmlString(redColor, out returnColor);
                break;
            case StyleColor.TURQUOISE:
                isSucceed = ColorUtility.TryParseHtmlString(turquiseColor, out returnColor);
                break;
            case StyleColor.YELLOW:
                isSucceed = ColorUtility.TryParseHtmlString(yellowColor, out returnColor);
                break;
            case StyleColor.DarkRed:
                isSucceed = ColorUtility.TryParseHtmlString(darkRedColor, out returnColor);
                break;
        }

        return returnColor;
    }
}
