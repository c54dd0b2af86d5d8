/*
 * Makes a mark or the fish bob and rock around an anchor pose, which is recorded on enable or by
 * SetCurrentPosAndRot. A random factor per enable gives each object its own rhythm. It can also
 * pulse a wave sprite on its first child.
 */
using DG.Tweening;
using UnityEngine;

public class FishingMark : MonoBehaviour
{
    Vector3 current_position;
    Vector3 current_rotation;
    float animation_timer;
    float animation_speed = 0.3f;
    float animation_random;
    bool move;

    public float rotationMagnitude = 10;
    public float moveMagnitude = 0.1f;
    SpriteRenderer wave;

    private void OnEnable()
    {
        // Random.value lies between 0 and 1 and scales every swing frequency below.
        animation_random = Random.value;
        current_position = transform.localPosition;
        current_rotation = transform.localEulerAngles;
        if (transform.childCount > 0)
        {
            wave = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
    }

    private void WaveAnim()
    {
        if (wave == null)
        {
            return;
        }
        wave.transform.localScale = Vector3.one * 0.1f;

        // The wave grows from 0.1 to full size over one second and starts again from OnComplete,
        // so it loops.
        var tween = wave.transform.DOScale(1f, 1f).OnComplete(() => WaveAnim());
    }

    // Update is called once per frame
    void Update()
    {
        animation_timer += Time.deltaTime * animation_speed;
        // With rotationMagnitude 10, the factor 0.5 - sin ranges from -0.5 to 1.5, so the tilt
        // swings from -5 to 15 degrees about the anchor rotation.
        transform.localEulerAngles = current_rotation + Vector3.forward * (0.5f - Mathf.Sin(2 * animation_timer * animation_random)) * rotationMagnitude;
        // The position moves up and down by cos and sideways by sin at three times that rate, each
        // up to moveMagnitude, 0.1 units by default.
        transform.localPosition = current_position + Vector3.up * moveMagnitude * Mathf.Cos(animation_timer * animation_random)
            + Vector3.left * moveMagnitude * Mathf.Sin(3 * animation_timer * animation_random);
    }

    public void SetCurrentPosAndRot()
    {
        current_position = transform.localPosition;
        current_rotation = transform.localEulerAngles;
    }


}
