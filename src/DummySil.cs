/*
 * Lines up the child FireflyContainers in a row and recycles them. A container that reports
 * disposal is repositioned after the last one and moved to the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DummySil : MonoBehaviour
{
    public List<FireflyContainer> containers = new List<FireflyContainer>();


    // Start is called before the first frame update
    void Start()
    {
        InitContainers();
    }

    void InitContainers()
    {
        foreach (Transform item in transform)
        {
            containers.Add(item.GetComponent<FireflyContainer>());
        }

        foreach (var item in containers)
        {
            item.OnDispose += Item_OnDispose;
            item.MoveSpeed = 2;
        }

        containers[0].Reposition(Vector2.right * 8, 6);
        for (int i = 1; i < containers.Count; i++)
        {
            // Each next container is offset from the previous one's position by half of that one's
            // width.
            Vector2 wantedPos = containers[i - 1].transform.position + Vector3.right * (containers[i - 1].width / 2);
            containers[i].Reposition(wantedPos, 6);
        }
    }

    private void Item_OnDispose(FireflyContainer container)
    {
        // The int overload of Random.Range(4, 6) gives 4 or 5.
        container.Reposition(containers[containers.Count - 1].transform.position + Vector3.right * (containers[containers.Count - 1].width / 2), Random.Range(4, 6));
        // Index 0 is dropped whichever container reported, so the first in the list is treated as
        // the disposed one.
        containers.RemoveAt(0);
        containers.Add(container);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
