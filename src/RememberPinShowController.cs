/*
 * Animates a balloon and one or two bars with a gentle sway around their starting positions, and
 * shows a pin. Once the pin text is non-empty, it hides the enter-pin prompt.
 */
using UnityEngine;

public class RememberPinShowController : MonoBehaviour {
    public TextMesh pin_text_mesh;
    public TextMesh enter_pin_text_mesh;

    public Transform baloon;
    public Transform bar1;
    public Transform bar2;

    float animation_timer;
    float animation_speed = 0.3f;

    Vector3 current_baloon_pos;
    Vector3 current_bar1_pos;
    Vector3 current_bar2_pos;

    private void Start () {
        current_baloon_pos = baloon.localPosition;
        current_bar1_pos = bar1.localPosition;
        // bar2 is optional, and every use of it is guarded.
        if (bar2 != null) {
            current_bar2_pos = bar2.localPosition;
        }
    }

    private void Update () {
        animation_timer += Time.deltaTime * animation_speed;
        baloon.localEulerAngles = Vector3.forward * (0.5f - Mathf.Sin (1 * animation_timer)) * 5f;
        baloon.localPosition = current_baloon_pos +
            Vector3.up * 0.2f * Mathf.Cos (animation_timer) +
            Vector3.left * 0.5f * Mathf.Sin (2 * animation_timer);
        // Phase offsets of 0.4 and 0.7 make the bars lag the balloon in tilt and side-to-side
        // motion, while the vertical bob stays in step.
        bar1.localEulerAngles = Vector3.forward * (0.5f - Mathf.Sin (1 * animation_timer - 0.4f)) * 5f;
        bar1.localPosition = current_bar1_pos +
            Vector3.up * 0.2f * Mathf.Cos (animation_timer) +
            Vector3.left * 0.5f * Mathf.Sin (2 * animation_timer - 0.4f);
        if (bar2 != null) {
            bar2.localEulerAngles = Vector3.forward * (0.5f - Mathf.Sin (1 * animation_timer - 0.7f)) * 5f;
            bar2.localPosition = current_bar2_pos +
                Vector3.up * 0.2f * Mathf.Cos (animation_timer) +
                Vector3.left * 0.5f * Mathf.Sin (2 * animation_timer - 0.7f);
        }
        // The prompt is only ever deactivated here, so it stays hidden after the first pin is
        // shown.
        if (enter_pin_text_mesh != null && pin_text_mesh.text.Length > 0) {
            enter_pin_text_mesh.gameObject.SetActive (false);
        }
    }

    public void UpdatePin (int pin) {
        pin_text_mesh.text = pin.ToString ();
    }

}
