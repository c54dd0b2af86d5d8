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

    private SpriteRenderer sprite_renderer;
    private bool is_hidden;
    private float flip_progress = 1;

    private const float flip_time = 0.25f;

    public void Init()
    {
        sprite_renderer = GetComponent<SpriteRenderer>();
        sprite_renderer.sprite = is_hidden ? card_back_sprite : card_front_sprite;
    }

    public bool GetHidden()
    {
        return is_hidden;
    }

    public void SetHidden(bool hidden)
    {
        is_hidden = hidden;
    }

    public void FlipCard()
    {
        is_hidden = !is_hidden;
        flip_progress = 0;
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

        flip_progress = Mathf.Min(1, flip_progress + Time.deltaTime / flip_time);
        bool shows_back = flip_progress < 0.5f ? !is_hidden : is_hidden;
        sprite_renderer.sprite = shows_back ? card_back_sprite : card_front_sprite;
        transform.localScale = new Vector3(Mathf.Abs(1 - 2 * flip_progress) * scale_multiplier, scale_multiplier, 1);
    }
}
