/*
 * One game row in the statistics screen, showing an icon, a localized name, a progress bar and
 * rank info. SetItem hands the percentage to the progress bar both as a float and truncated to an
 * int, so 72.9 is passed as 72.9 and 72. SetRandomValues delegates to the random setters of both
 * child items.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIGameStatsGameItem : MonoBehaviour
{
    [SerializeField]
    private Image m_IconImage;
    [SerializeField]
    private Text m_ItemName;
    [SerializeField]
    private UIProgressBarItem m_ProgressBar;
    [SerializeField]
    private UIGameStatsGameRankInfoItem m_RankInfo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetItem(Sprite icon, string localizedName, float percentage, int rank)
    {
        m_IconImage.sprite = icon;
        m_ItemName.text = localizedName;
        m_ProgressBar.SetValue(percentage, (int)percentage);
        m_RankInfo.SetValues(rank, percentage);
    }

    public void SetRandomValues()
    {
        m_ProgressBar.SetRandomValue();
        m_RankInfo.SetRandomValues();
    }
}
