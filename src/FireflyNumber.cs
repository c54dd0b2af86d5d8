/*
 * A collectible number that shows its value on a child TextMesh and, while enabled, slowly pulses
 * the alpha of its Back sprite. The fly reads MyValue on contact and then disables the object,
 * which stops the pulse until it is enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireflyNumber : MonoBehaviour
{
    private TextMesh text;
    private float moveSpeed;
    private float posLineToDecompose;
    private Coroutine shineRoutine;
    private SpriteRenderer back;

    private bool isTutorial;

    public bool IsTutorial
    {
        get
        {
            return isTutorial;
        }

        set
        {
            isTutorial = value;
        }
    }

    private int myValue;

    public int MyValue
    {
        get
        {
            return myValue;
        }

        set
        {
            myValue = value;
            // The first child with a TextMesh is found once and cached. A number with no such
            // child cannot take a value.
            if (text == null)
            {
                foreach (Transform t in transform)
                {
                    if (t.GetComponent<TextMesh>())
                    {
                        text = t.GetComponent<TextMesh>();
                        break;
                    }
                }
            }
            text.text = myValue + "";
        }
    }

    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }

        set
        {
            moveSpeed = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // World x of the left screen edge, moved 4 units further left.
        posLineToDecompose = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height/2)).x - 4.0f;
    }

    void OnEnable()
    {
        back = transform.Find("Back").GetComponent<SpriteRenderer>();
        // OnDisable clears the handle, so each re-enable starts a fresh pulse.
        if (shineRoutine == null)
        {
            shineRoutine = StartCoroutine(AlphaAnimation());
        }
    }

    void OnDisable()
    {
        if (shineRoutine != null)
        {
            StopCoroutine(shineRoutine);
            shineRoutine = null;
        }    
    }

    IEnumerator AlphaAnimation()
    {
        // The color is read once, so only its alpha changes afterward.
        Color c = back.color;
        float alpha = 1.0f;
        while (true)
        {
            // PingPong over Time.time / 4 with length 0.2 keeps alpha between 0.8 and 1.0. One
            // full cycle takes 1.6 seconds.
            alpha = 1.0f - Mathf.PingPong(Time.time / 4, 0.2f);
            c.a = alpha;
            back.color = c;   
            yield return null;
        }
    }

    // Update is called once per frame
    void Update() {
    }

    public void ColliderState(bool state)
    {
        GetComponent<Collider2D>().enabled = state;
    }
}
