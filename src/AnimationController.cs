/*
 * Plays the idle state on the Animator of the same object.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

public void idle()
{
    GetComponent<Animator>().Play("idle");
}
}
