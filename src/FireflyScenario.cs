/*
 * A pre-built segment whose direct child numbers get their values from SetNumbers. All of its
 * children can be switched back on after pickups have hidden them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireflyScenario : MonoBehaviour
{
    public float width;
    private List<FireflyNumber> numbers = new List<FireflyNumber>();

    private void Awake()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void SetActiveChildren()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void SetNumbers(List<int> values)
    {
        // Direct FireflyNumber children are cached on first use. While none are found, the scan
        // repeats on every call.
        if (numbers.Count == 0)
        {
            numbers = new List<FireflyNumber>();
            foreach (Transform t in transform)
            {
                if (t.GetComponent<FireflyNumber>())
                {
                    numbers.Add(t.GetComponent<FireflyNumber>());
                }
            }
        }
        
        if (numbers.Count == 0)
        {
            return;
        }

        // Short lists are padded in place with their last value, so [3, 7] for four numbers
        // becomes [3, 7, 7, 7]. The list needs at least one value, and values beyond the number
        // count are ignored.
        if (values.Count < numbers.Count)
        {
            for (int i = values.Count; i < numbers.Count; i++)
            {
                values.Add(values[values.Count - 1]);
            }
        }

        for (int i = 0; i < numbers.Count; i++)
        {
            numbers[i].MyValue = values[i];
        }
    }
}
