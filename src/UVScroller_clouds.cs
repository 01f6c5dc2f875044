/*
 * Scrolls the main texture of the renderer's fourth material horizontally over time.
 */
using UnityEngine;

public class UVScroller_clouds : MonoBehaviour
{
    public float scrollSpeed = 0.1f;
    public void Update()
    {
        float offset = Time.time * scrollSpeed;
        // Index 3 requires the renderer to have at least four materials.
        GetComponent<Renderer>().materials[3].SetTextureOffset ("_MainTex", new Vector2(offset/3, 0));
    }
}
