/*
 * Only a static readyToShot flag, false until something sets it.
 */
using UnityEngine;

public class ShotTimeActivator : MonoBehaviour {
  public static bool readyToShot;
}
