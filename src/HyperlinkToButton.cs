/*
 * Turns clicks on TextMeshPro link tags into button actions, pairing the nth link in the text with
 * the nth entry of buttons by position.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class HyperlinkToButton : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    [SerializeField] private List<UIButtonHelper> buttons;

    private TextMeshProUGUI pTextMeshPro;
    private Canvas pCanvas;
    private Camera pCamera;

    protected virtual void Awake()
    {
        pTextMeshPro = GetComponent<TextMeshProUGUI>();
        pCanvas = GetComponentInParent<Canvas>();

        // Overlay canvases need a null camera for TMP's hit test; other modes use the canvas
        // camera.
        if (pCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            pCamera = null;
        else
            pCamera = pCanvas.worldCamera;
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(pTextMeshPro, Input.mousePosition, pCamera);

        if (linkIndex != -1) // was a link clicked?
        {
            TMP_LinkInfo linkInfo = pTextMeshPro.textInfo.linkInfo[linkIndex];

            // Needs at least as many buttons as links.
            buttons[linkIndex].OnClicked();
        }
    }
}
