/*
 * Tints the whole scene toward a color and can restore it. The constructor snapshots every active
 * Image, Text, SpriteRenderer and mesh or skinned mesh Renderer with its current colors, one color
 * per material for renderers. ApplyModColor blends each target toward the chosen color, skipping
 * ignored objects. RevertModColor writes the snapshot back once per apply, and ResetColors takes a
 * new snapshot and then paints everything white.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class GUIColorEffect
{
    public Image[] images;
    public Color[] colorsImages;
    public Text[] texts;
    public Color[] colorsTexts;
    public SpriteRenderer[] sprites;
    public Color[] colorsSprites;
    public Renderer[] renderers;
    /// <summary>
    /// Parallel to renderers: entry i holds one color per material of renderers[i], so index j must
    /// match the materials array.
    /// </summary>
    public List<Color>[] colorsRenderers;

    /// <summary>
    /// Set by ApplyModColor and cleared by RevertModColor, so a revert without a prior apply does
    /// nothing.
    /// </summary>
    bool colorsWasModed = false;

    public GUIColorEffect()
    {
        FindAllTargets();
    }

    void FindAllTargets()
    {
        renderers = Object.FindObjectsOfType<Renderer>();
        // Only mesh and skinned mesh renderers are kept, so particle, line and other renderers are
        // never tinted.
        renderers = renderers.Where(a => a is MeshRenderer || a is SkinnedMeshRenderer).ToArray();
        colorsRenderers = new List<Color>[renderers.Length];

        for (int i = 0; i < colorsRenderers.Length; i++)
        {
            colorsRenderers[i] = new List<Color>();
            // Renderer.materials returns per-renderer material instances, so tinting one renderer
            // does not change others that share the same asset.
            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                try
                {
                    Color color = renderers[i].materials[j].color;
                    colorsRenderers[i].Add(color);
                }
                catch
                {
                    Debug.LogWarning("Не получилось сделать затенение для - " + renderers[i].transform.root.name + "/..."
                        + renderers[i].gameObject.name);
                    // White is recorded for an unreadable material so that later material indices
                    // stay aligned with colorsRenderers.
                    colorsRenderers[i].Add(Color.white);
                }
            }
        }
        
          
        // UI colors are captured after renderers. Objects created after construction are not part
        // of any later apply or revert.
        images = Object.FindObjectsOfType<Image>();
        colorsImages = images.Select(a => a.color).ToArray();

        texts = Object.FindObjectsOfType<Text>();
        colorsTexts = texts.Select(a => a.color).ToArray();

        sprites = Object.FindObjectsOfType<SpriteRenderer>();
        colorsSprites = sprites.Select(a => a.color).ToArray();

       
    }

    public void ApplyModColor(float coeffMix, Color color, params GameObject[] ignoreList )
    {
        colorsWasModed = true;
        for (int i = 0; i < images.Length; i++)
        {
            if(ignoreList.Contains(images[i].gameObject))
            {
                continue;
            }
            // Images, texts and sprites blend from their current color, so applying twice
            // compounds. White at 0.7 toward black becomes 0.3 grey, then 0.09.
            Color current = images[i].color;
            Color result = Color.Lerp(current, color, coeffMix);
            images[i].color = result;
        }

        for (int i = 0; i < texts.Length; i++)
        {
            if (ignoreList.Contains(texts[i].gameObject))
            {
                continue;
            }
            Color current = texts[i].color;
            Color result = Color.Lerp(current, color, coeffMix);
            texts[i].color = result;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (ignoreList.Contains(sprites[i].gameObject))
            {
                continue;
            }
            Color current = sprites[i].color;
            Color result = Color.Lerp(current, color, coeffMix);
            sprites[i].color = result;
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            if (ignoreList.Contains(renderers[i].gameObject))
            {
                continue;
            }
            if (renderers[i] is LineRenderer)
            {
                continue;
            }

            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                // Renderers blend from the snapshot instead, so repeated applies give the same
                // result rather than compounding.
                Color current = colorsRenderers[i][j];
                Color result = Color.Lerp(current, color, coeffMix);

                try {
                    renderers[i].materials[j].color = result;
                } catch
                {

                }
            }
        }
    }

    /// <summary>
    /// Shorthand for a 70 percent blend toward black.
    /// </summary>
    public void ApplyModColor(params GameObject[] ignoreList )
    {
        ApplyModColor(0.7f, Color.black, ignoreList);
    }

    public void RevertModColor()
    {
        if (!colorsWasModed)
        {
            return;
        }

        for (int i = 0; i < images.Length; i++)
        {
            // Unity's null check is also true for destroyed objects, so targets removed since the
            // snapshot are skipped.
            if (images[i] != null)
            {
                images[i].color = colorsImages[i];
            }
        }

        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i] != null)
            {
                texts[i].color = colorsTexts[i];
            }
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] != null)
            {
                sprites[i].color = colorsSprites[i];
            }
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                for (int j = 0; j < renderers[i].materials.Length; j++)
                {
                    try {
                        renderers[i].materials[j].color = colorsRenderers[i][j];
                    } catch
                    {

                    }
                 
                }
            }
        }

        colorsWasModed = false;
    }

    public void ResetColors()
    {
        // Re-scanning replaces the snapshot with the current colors, so a later revert restores
        // those rather than the colors from construction.
        FindAllTargets();
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i] != null)
            {
                images[i].color = Color.white;
            }
        }

        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = Color.white;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] != null)
            {
                sprites[i].color = Color.white;
            }
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                for (int j = 0; j < renderers[i].materials.Length; j++)
                {
                    try { renderers[i].materials[j].color = Color.white; } catch { } 
                
                }
            }
        }

    }
}
