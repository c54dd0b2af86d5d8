/*
 * Asset pairing an icon sprite with name and description keys for one purchase page entry.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Purchase Item", menuName = "Create Purchase Item", order = 1)]
[System.Serializable]
public class PurchasePageItem : ScriptableObject
{
    public Sprite IconSprite;
    public string NameKey;
    public string DescriptionKey;
}
