/*
 * Awake stores this component statically; Update faces target whenever one is set.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
  public static CameraMove cameraMoveScript;
  public Transform target;

void Awake () {
    cameraMoveScript = GetComponent<CameraMove>();
}

void Update () {
    if (target != null)
    {
        transform.LookAt(target);
    }
}
}
