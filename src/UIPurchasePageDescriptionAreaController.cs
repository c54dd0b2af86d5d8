/*
 * Fills a description panel once, at Start, from a serialized PurchasePageItem: its icon sprite,
 * plus the header and description texts looked up by the item's name and description keys.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPurchasePageDescriptionAreaController : MonoBehaviour {

    [SerializeField] private Image m_Icon;
    [SerializeField] private Text m_HeaderText;
    [SerializeField] private Text m_DescriptionText;

    [SerializeField] private List<Sprite> m_IconSprites;

    [SerializeField] private PurchasePageItem m_PurchasePageItem;

    private void OnEnable(){
      
    }

    private void OnDisable(){
    
    }
    
    private void Start(){
        SetDefinedPurchaseItem();
    }

    private void Update(){
      
    }

    private void SetDefinedPurchaseItem() {
        m_Icon.sprite = m_PurchasePageItem.IconSprite;
        // The translations are fetched only at Start, and nothing in this class refreshes them
        // later.
        m_HeaderText.text = LocalizationManager.GetTranslation( m_PurchasePageItem.NameKey );
        m_DescriptionText.text = LocalizationManager.GetTranslation( m_PurchasePageItem.DescriptionKey );
    }
}
