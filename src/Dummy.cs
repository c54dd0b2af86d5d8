/*
 * Does nothing: both Unity callbacks are empty.
 */
using UnityEngine;

public class Dummy : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
