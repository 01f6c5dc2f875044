/*
 * Scrolls the material's main, bump and foam textures from one time-based offset, each faster
 * along V than U.
 */
using UnityEngine;

public class UVScroller_waterfall : MonoBehaviour
{
    public float scrollSpeed = 0.1f;
    public void Update()
    {
        float offset = Time.time * scrollSpeed;
        Material waterfallMat = GetComponent<Renderer>().material;
        waterfallMat.SetTextureOffset ("_MainTex", new Vector2(offset/3, offset));
        waterfallMat.SetTextureOffset ("_BumpMap", new Vector2(offset/3.5f, offset));
        // Foam moves along V twice as fast as the main and bump layers.
        waterfallMat.SetTextureOffset ("_FoamTex", new Vector2(offset/4, offset*2));
    }
}
