/*
 * Premium status of a user: a flag, the purchase period with its name as a string, and an end time
 * string.
 */
using UnityEngine;

[System.Serializable]
public class PremiumInfo
{
    public bool IsPremiumUser;
    public PurchaseTypes PremiumPreiod = PurchaseTypes.None;

    public string PremiumPreiodString =>
        PremiumPreiod.ToString();

    public string PremiumEndTime;
}
