/*
 * Scrolls the renderer's main texture diagonally each frame, by elapsed game time times
 * scrollSpeed.
 */
using UnityEngine;

public class UVScroller_simple : MonoBehaviour
{
    public float scrollSpeed = 0.1f;
    public void Update()
    {
        float offset = Time.time * scrollSpeed;
        GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(offset/3, offset/-3));
    }
}
