using UnityEngine;

/// <summary>
/// Тайл атласа задается по индексу, без анимации
/// </summary>
[AddComponentMenu("Effects/TextureOffset")]
public class TextureOffset : AnimatorTexture
{
    private void Awake()
    {
        enabled = false;
    }
}
