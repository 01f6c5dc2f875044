/*
 * Scrolls three texture layers of one material at differing rates from a shared time-based offset.
 */
using UnityEngine;

public class UVScroller_water : MonoBehaviour
{
    public float scrollSpeed = 0.1f;
    public void Update()
    {
        // With scrollSpeed 0.1 at 20 seconds, offset is 2, so main is (1,2), height (1,2) and foam
        // (0.5,2).
        float offset = Time.time * scrollSpeed;
        Material waterMat = GetComponent<Renderer>().material;
        waterMat.SetTextureOffset ("_MainTex", new Vector2(offset*.5f, offset*1));
        waterMat.SetTextureOffset ("_HeightTex", new Vector2(offset/2, offset));
        waterMat.SetTextureOffset ("_FoamTex", new Vector2(offset/4, offset*1));
    }
}
