/*
 * Floating balloon that shows a number, a number word or a letter. It wobbles around
 * current_position, and when popped it plays its explode animation, hides its text and raises a
 * static event shared by all instances.
 */
using UnityEngine;

public class OrderObjectController : MonoBehaviour {
    
    public Vector3 velocity;
    public Vector3 current_position;
    public TextMesh textMesh;
    public Animator animator;

    private float animation_timer;
    private int value;
    public int index;

    private float animation_speed = 0.3f;
    private float animation_random;

    public static event System.Action OnBallonBlast = delegate { };

    private void Start () {
        // A random factor from 0 to 1 per balloon scales every wave frequency, so balloons drift
        // out of step.
        animation_random = UnityEngine.Random.value;
    }

    private void Update () {
        animation_timer += Time.deltaTime * animation_speed;
        // Tilt swings between −15 and 45 degrees, since 0.5 − sin lies in −0.5..1.5.
        transform.localEulerAngles = Vector3.forward * (0.5f - Mathf.Sin (2 * animation_timer * animation_random)) * 30f;
        transform.localPosition = current_position + 
            Vector3.up * 0.5f * Mathf.Cos (animation_timer * animation_random) + 
            Vector3.left * Mathf.Sin (3 * animation_timer * animation_random);
    }

    public void SetValue (int _value, int type = 0) {
        value = _value;

        if(type == 0 || type == 2) {
            textMesh.text = value.ToString ();
        } else if (type == 1 || type == 3) {
            // The word form is used only for 0..12, the range of number_words, and then only on a
            // 70% roll.
            if (_value >= 0 && _value < 13 && Helpers.IsTrueWithChance(70f)) {
                textMesh.text = Helpers.number_words[value];
            } else {
                textMesh.text = value.ToString();
            }
        } else if (type == 4) {
            // 65 is 'A', so 0 shows A and 1 shows B; other types leave the text as it was.
            textMesh.text = ((char)(65 + value)).ToString();
        }

        if(textMesh.text.Length <= 2) {
            textMesh.fontSize = 150;
        } else if (textMesh.text.Length <= 4) {
            textMesh.fontSize = 100;
        } else {
            textMesh.fontSize = 75;
        }
    }

    public void PopBaloon () {
        animator.SetTrigger("explode");
        textMesh.color = Color.clear;

        OnBallonBlast();
    }
}
