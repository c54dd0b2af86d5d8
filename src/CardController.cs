using System.Collections;
using UnityEngine;

/// <summary>
/// A card that glides to position_to_go once use_position_to_go is set and turns over to show its back or front.
/// </summary>
public class CardController : MonoBehaviour
{
    public bool use_position_to_go = false;
    public Vector3 position_to_go;
    public int card_number;
    public Sprite card_back_sprite;
    public Sprite card_front_sprite;
    public float scale_multiplier = 1;

    private SpriteRenderer m_SpriteRenderer;
    private bool m_IsHidden;
    private float m_FlipProgress = 1;

    private const float k_FlipTime = 0.25f;

    public void Init()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteRenderer.sprite = m_IsHidden ? card_back_sprite : card_front_sprite;
    }

    public bool GetHidden()
    {
        return m_IsHidden;
    }

    public void SetHidden(bool hidden)
    {
        m_IsHidden = hidden;
    }

    public void FlipCard()
    {
        m_IsHidden = !m_IsHidden;
        m_FlipProgress = 0;
    }

    public IEnumerator FlipCardAfter(float time)
    {
        yield return new WaitForSeconds(time);
        FlipCard();
    }

    // The card narrows to an edge, shows its other face at half way and widens again.
    private void Update()
    {
        if (use_position_to_go)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, position_to_go, 10 * Time.deltaTime);
        }

        m_FlipProgress = Mathf.Min(1, m_FlipProgress + Time.deltaTime / k_FlipTime);
        bool shows_back = m_FlipProgress < 0.5f ? !m_IsHidden : m_IsHidden;
        m_SpriteRenderer.sprite = shows_back ? card_back_sprite : card_front_sprite;
        transform.localScale = new Vector3(Mathf.Abs(1 - 2 * m_FlipProgress) * scale_multiplier, scale_multiplier, 1);
    }
}
