/*
 * A collectable Item that shows its colour by shifting its texture to one of six slots, and goes
 * back to lying on the location when a flight ends.
 */
using UnityEngine;

public class Candy : Item
{
    public JellyColor Color
    {
        get { return color; }
        set
        {
            //на текстурах нет зеленой и пурпурной поэтому их заменим оранжевой и розовой
            int indexTexture = 0;
            // Any colour not matched below keeps index 0, so it is drawn with the red slot.
            if (value == JellyColor.red)
                indexTexture = 0;
            else if (value == JellyColor.yellow)
                indexTexture = 1;
            else if (value == JellyColor.blue)
                indexTexture = 4;
            else if (value == JellyColor.green)
                indexTexture = 3;
            else if (value == JellyColor.magenta)
                indexTexture = 2;
            else if (value == JellyColor.orange)
                indexTexture = 5;
            textureOffset.SetTextureOffsetByIndex(indexTexture);
            color = value;
        }
    }

    //визуализация
    TextureOffset textureOffset;
    JellyColor color;
    //базовые методы.
    protected override void Awake()
    {
        base.Awake();
        // Setting Color before this runs would hit a null textureOffset, because the setter uses
        // it.
        textureOffset = GetComponentInChildren<TextureOffset>();
    }

    protected override void OnCompleteMove()
    {
        base.OnCompleteMove();
        StateItem = StateItem.onLocation;
    }
}
