using UnityEngine;

/// <summary>
/// Создает обьекты по элементу перечисления из папки ресурсов с именем перечисления
/// </summary>
public static class BuilderFromResources
{
    private const string directorySprites = "Sprites/";

    public static Sprite LoadSpriteByType<T>(T type)
    {
        return new LoaderObjects<T, Sprite>(directorySprites + typeof(T).Name).GetObjectByType(type);
    }
}
