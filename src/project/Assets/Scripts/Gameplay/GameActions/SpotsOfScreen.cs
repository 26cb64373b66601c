/*
 * Spawns one screen spot at a world position from the Resources prefab named by pathPrefabSpot,
 * and logs an error instead when that prefab is missing.
 */
using UnityEngine;

/// <summary>
/// Пятна на экране (брызги)
/// </summary>
public static class SpotsOfScreen
{
    private const string pathPrefabSpot = "SpotOfScreen";

    public static void MakeSpot(Vector3 position)
    {
        GameObject prefab = Resources.Load<GameObject>(pathPrefabSpot);
        if (prefab == null)
        {
            Debug.LogError("префаб пятна не найден в ресурсах - " + pathPrefabSpot);
            return;
        }
        Object.Instantiate(prefab, position, Quaternion.identity);
    }
}
