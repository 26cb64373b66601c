/*
 * Plays a flipbook animation. The material's main texture is treated as a grid of uvTileX by
 * uvTileY frames, and each frame the texture offset and scale are moved to the cell that elapsed
 * time selects.
 */
using UnityEngine;

[AddComponentMenu("Effects/AnimatorTexture")]
public class AnimatorTexture : MonoBehaviour
{
    public float framesPerSecond = 10.0f;

    public int uvTileX = 24;
    public int uvTileY = 1;


    public Rect[] rectAtlas;
    public Material targetMat;
    public int zz;
    public float xx;
    public int result;
    void Start()
    {
        rectAtlas = CalculateRects(uvTileX, uvTileY);
    }

    void Update()
    {
        // This is the number of frames since startup at framesPerSecond; for example, at 10 fps
        // and Time.time 3.45 it is 34, and the modulo against 24 tiles turns that into 10, so
        // playback loops.
        int index = (int)(Time.time * framesPerSecond);

        index = index % rectAtlas.Length;

        SetTextureOffsetByIndex(index);
    }

    public void SetTextureOffsetByIndex(int index)
    {
        // Builds the rects on demand when this is called before Start has filled them.
        if (rectAtlas == null || rectAtlas.Length == 0)
            rectAtlas = CalculateRects(uvTileX, uvTileY);

        Vector2 size = new Vector2(rectAtlas[index].width, rectAtlas[index].height);
        Vector2 offset = new Vector2(rectAtlas[index].x, rectAtlas[index].y);
        targetMat.SetTextureOffset("_MainTex", offset);
        targetMat.SetTextureScale("_MainTex", size);
    }

    private Rect[] CalculateRects(int TileX, int TileY)
    {
        Rect[] tmpRects = new Rect[TileX * TileY];
        for (int i = 0; i < tmpRects.Length; i++)
        {

            tmpRects[i].width = 1.0f / TileX;
            tmpRects[i].height = 1.0f / TileY;

            float fX = (i % TileX);
            float fY = (i / TileX);
            tmpRects[i].x = fX * tmpRects[i].width;
            // Row 0 is placed at the top because UV y grows upward; with TileY 2, row 0 gets y 0.5
            // and row 1 gets y 0.
            tmpRects[i].y = 1.0f - tmpRects[i].height - fY * tmpRects[i].height;

        }

        return tmpRects;
    }

}
