/*
 * Marks an answer button: whether it is right, and its index.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    public bool is_answer;
    public int index;
}
