/*
 * Moves a strip of fixed width leftward while the level runs and drags its assigned
 * FireflyScenario along with it. Once the strip has passed the left screen edge by its width, it
 * hides the scenario, drops it and raises OnDispose so an owner can reuse it. Reposition places
 * the reused strip right after the previous one's edge, so a scenario has to be assigned through
 * SetMyResponsblt before each Reposition call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FireflyContainer : MonoBehaviour
{

    public float width;
    private float moveSpeed;
    public bool isLevelRunning;
    /// <summary>
    /// World x of the screen's left edge, read once from the main camera.
    /// </summary>
    private float disposeLimit;

    public event Action<FireflyContainer> OnDispose = delegate { };
    public event Action<FireflyContainer> OnRegenerateMyNumRequest = delegate { };

    private FireflyScenario myResponsblt;

    private Transform rightLimit;
    private Transform leftLimit;



    public float MoveSpeed
    {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }

    void Awake()
    {
        disposeLimit = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
    }

    private void Update()
    {
        if (!isLevelRunning) return;

        transform.position += Vector3.left * moveSpeed * Time.deltaTime;
        if (myResponsblt) myResponsblt.transform.position = transform.position;
        // With the edge at x = -9 and width 4, disposal happens once the centre goes below -13.
        if (transform.position.x < disposeLimit - width)
        {
            Dispose();
        }
    }

    void Dispose()
    {
        myResponsblt.gameObject.SetActive(false);
        myResponsblt = null;
        OnDispose(this);

    }

    public void Reposition(Vector2 previousContainerRightLimit, float _width)
    {
        myResponsblt.gameObject.SetActive(false);
        width = _width;
        // With a previous limit at x = 10 and width 4, the centre lands at 12, so the strip spans
        // 10 to 14.
        transform.position = previousContainerRightLimit + Vector2.right * (width / 2);

        if (rightLimit == null)
        {
            rightLimit = transform.Find("RightLimit");
        }
        if (leftLimit == null)
        {
            leftLimit = transform.Find("LeftLimit");
        }

        rightLimit.gameObject.SetActive(false);
        leftLimit.gameObject.SetActive(false);

        // In that example the RightLimit child goes to x = 10 and the LeftLimit child to x = 14.
        rightLimit.transform.position = new Vector2(transform.position.x - width / 2, transform.position.y);
        leftLimit.transform.position = new Vector2(transform.position.x + width / 2, transform.position.y);

        myResponsblt.transform.position = transform.position;
        myResponsblt.gameObject.SetActive(true);

        myResponsblt.SetActiveChildren();
    }

    public void SetMyResponsblt(FireflyScenario scenario)
    {
        myResponsblt = scenario;
    }

    public void ResetContainer()
    {
        myResponsblt.gameObject.SetActive(false);
        myResponsblt = null;
    }

    public void RegenerateMyNum(List<int> nums)
    {
        myResponsblt.SetNumbers(nums);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a collider with this exact name makes the strip request new numbers, which are then
        // handed to its scenario through RegenerateMyNum.
        if (collision.gameObject.name == "RegenNumReqCollider")
        {
            OnRegenerateMyNumRequest(this);
        }
    }
}
