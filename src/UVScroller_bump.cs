/*
 * Scrolls the renderer's bump map diagonally each frame, by elapsed game time times scrollSpeed.
 */
using UnityEngine;

public class UVScroller_bump : MonoBehaviour
{
    public float scrollSpeed = 0.1f;
    public void Update()
    {
        float offset = Time.time * scrollSpeed;
        GetComponent<Renderer>().material.SetTextureOffset ("_BumpMap", new Vector2(offset/3, offset/-3));
    }
}
