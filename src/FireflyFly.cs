/*
 * Drives the player's firefly. A touch-start event, or a tutorial trigger, zeroes its velocity,
 * snaps it to an upward tilt and pushes it up while the wings flash open, and Update then eases it
 * toward a downward tilt. Physics runs only while IsMoving is true, so the fly hangs still until
 * the first tap of a life. Touching a number reports its value and position, hides it and steps
 * the backlight sprite. Touching an obstacle or leaving the vertical band raises OnFlyDie, and
 * ResetFly returns the fly to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FireflyFly : MonoBehaviour
{
    [SerializeField] private SpriteRenderer wingBackClose;
    [SerializeField] private SpriteRenderer wingFrontClose;
    [SerializeField] private SpriteRenderer wingBackOpen;
    [SerializeField] private SpriteRenderer wingFrontOpen;

    [SerializeField] private SpriteRenderer backLight;

    [SerializeField] private Transform tutorialHand;
    
    /// <summary>
    /// Built once in OnEnable from forwardRot and downRot. A tap snaps to the first rotation and
    /// Update eases toward the second.
    /// </summary>
    private Quaternion forwardQuat;
    private Quaternion downQuat;

    /// <summary>
    /// Safe band of y values, 1.7 world units inside the bottom and top screen edges, measured from
    /// Camera.main each time the fly is enabled.
    /// </summary>
    private float lowPt;
    private float upPt;
    private bool isTutorial;
    
    private Coroutine wingAnimRoutine;
    /// <summary>
    /// Index into backLightSprites. It climbs with each number picked up and stops at the last
    /// sprite.
    /// </summary>
    private int backlightIndex = 0;
    
    public Rigidbody2D Rigidbody2D
    {
        get
        {
            if (rigidbody2D == null)
            {
                rigidbody2D = GetComponent<Rigidbody2D>();
            }
            return rigidbody2D;
        }
    }

    private Rigidbody2D rigidbody2D;
    private bool isAlive;
    private bool isMoving;


    /// <summary>
    /// Events start with empty handlers, so they can be raised without a null check when nothing
    /// has subscribed.
    /// </summary>
    public event System.Action<bool> OnMovingStateChange = (a) => {};
    public event System.Action<int, Vector2> OnGetNumber = (a, b) => {};
    public event System.Action OnFlyDie = () => {};
    
    public float tapForce = 10;
    public float tiltSmooth = 5;
    [SerializeField] private Vector3 forwardRot = new Vector3(0, 0, 40);
    [SerializeField] private Vector3 downRot = new Vector3(0, 0, -40);

    [SerializeField] private List<Sprite> backLightSprites = new List<Sprite>();

    public bool IsAlive
    {
        get
        {
            return isAlive;
        }
        set
        {
            isAlive = value;
        }
    }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
        set
        {
            isMoving = value;
            // Turning simulation off freezes gravity and velocity, which keeps the fly hovering in
            // place before the first tap.
            Rigidbody2D.simulated = isMoving;
            OnMovingStateChange(isMoving);
        }
    }


    private void OnEnable()
    {
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        forwardQuat = Quaternion.Euler(forwardRot);
        downQuat = Quaternion.Euler(downRot);

        lowPt = Camera.main.ScreenToWorldPoint(new Vector3(0,0)).y + 1.7f;
        upPt = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height)).y - 1.7f;

        wingBackOpen.gameObject.SetActive(false);
        wingFrontOpen.gameObject.SetActive(false);
        wingBackClose.gameObject.SetActive(true);
        wingFrontClose.gameObject.SetActive(true);

    }

    private void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The later branches read collision.transform.parent, so any trigger that is not a number
        // must have a parent transform.
        if (collision.GetComponent<FireflyNumber>())
        {
            FireflyNumber num = collision.GetComponent<FireflyNumber>();
            OnGetNumber(num.MyValue,collision.transform.position);
            collision.gameObject.SetActive(false);
            // With three sprites the index goes 0, 1, 2 and then stays at 2 for every later
            // pickup.
            if (backlightIndex < backLightSprites.Count - 1)
            {
                backlightIndex += 1;
            }
            backLight.sprite = backLightSprites[backlightIndex];
        }
        else if (collision.transform.parent.GetComponent<FireflyObstacle>())
        {
            OnFlyDie();
        }
        else if (collision.gameObject.name == "TutorialCol")
        {
            FakeInput();
        }
    }

    private void Update()
    {
        if (isTutorial)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, downQuat, tiltSmooth * Time.deltaTime);
        }
        if (!isAlive)
        {
            return;
        }

        if (!isMoving)
        {
            return;
        }
        
        transform.rotation = Quaternion.Lerp(transform.rotation, downQuat, tiltSmooth * Time.deltaTime);

        // While the fly stays outside the band and is still alive and moving, OnFlyDie is raised
        // again on every frame.
        if ((transform.position.y < lowPt) || (transform.position.y > upPt))
        {
            print("death");
            OnFlyDie();
        }
    }

    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        if (isTutorial)
        {
            return;
        }
        if (!isAlive)
        {
            return;
        }

        // The first tap of a life turns physics on before the force is applied, so that same tap
        // already lifts the fly.
        if (!isMoving)
        {
            IsMoving = true;
        }
        
        ApplyForce();
    }

    public void FakeInput()
    {
        ApplyForce();
        // Shrinks the tutorial hand to 0.3 and tweens it back to full size over 0.4 seconds as a
        // tap cue.
        tutorialHand.localScale = Vector3.one * 0.3f;
        tutorialHand.DOScale(1, 0.4f);
    }

    private void ApplyForce()
    {
        // Zeroing velocity first makes every tap give the same lift, no matter how fast the fly
        // was falling.
        Rigidbody2D.velocity = Vector2.zero;
        transform.eulerAngles = forwardRot;
        Rigidbody2D.AddForce(Vector2.up * tapForce, ForceMode2D.Force);
        // Restarting the routine stops an earlier flap from closing the wings partway through a
        // new one.
        if (wingAnimRoutine != null)
        {
            StopCoroutine(wingAnimRoutine);
        }
        wingAnimRoutine = StartCoroutine(WingSpriteChange());
    }

    private IEnumerator WingSpriteChange()
    {
        wingBackClose.gameObject.SetActive(false);
        wingFrontClose.gameObject.SetActive(false);
        wingBackOpen.gameObject.SetActive(true);
        wingFrontOpen.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        wingBackClose.gameObject.SetActive(true);
        wingFrontClose.gameObject.SetActive(true);
        wingBackOpen.gameObject.SetActive(false);
        wingFrontOpen.gameObject.SetActive(false);
    }

    public void PlayingTutorialState(bool state)
    {
        isTutorial = state;
    }

    public void ResetFly()
    {
        // The field is set directly, so only IsMoving raises an event
        // (OnMovingStateChange(false)). At least one backlight sprite is required.
        isAlive = true;
        IsMoving = false;
        transform.position = Vector3.zero;
        transform.eulerAngles = Vector3.zero;
        Rigidbody2D.velocity = Vector3.zero;
        backlightIndex = 0;
        backLight.sprite = backLightSprites[backlightIndex];
    }
}
