/*
 * Settings for one tutorial hand: its position, click animation, looping and whether it waits for
 * a click.
 */
using UnityEngine;

public class TutorialHandClass
{
    public Vector3 postition;
    public bool isRequireClickAnimation;
    public bool isClickAnimationRequireLoop;
    public bool isWaitingClickAction = true;

}
