/// <summary>
/// Purchase options: None, Trial, plans of 1, 3, 6 and 12 months, and RemoveAds.
/// </summary>
public enum PurchaseTypes
{
    None,
    Trial,
    Month,
    ThreeMonth,
    SixMonth,
    TwelveMonth,
    RemoveAds
}
