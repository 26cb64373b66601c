/*
 * Drains EnergyManager energy every frame while the path has points, either at
 * countEnergyPerSecond or at path length times EPSFOM per second, scaled by Time.deltaTime. For
 * example, a 5 m path with EPSFOM 1 costs 5 energy per second.
 */
using UnityEngine;

using Torvalio.Geometry;

public class SpendingEnergyFromLine : MonoBehaviour
{
   [SerializeField]
    bool constEnergyPerSecond;
    [SerializeField]
    MonoBehaviour sourcePath;
    I_Path path;
    [Tooltip("Затраты енергии на метр линии в секунду")]
    [SerializeField]
    float EPSFOM = 1;
    [SerializeField]
    float countEnergyPerSecond = 10;
    private void Awake()
    {
        path = sourcePath as I_Path;
    }
    private void Update()
    {
        if (path.PointsPath.Length > 0)
        {
            if (constEnergyPerSecond)
                EnergyManager.i.energy -= countEnergyPerSecond * Time.deltaTime;
            else
                EnergyManager.i.energy -= GeometryMetods.CalculateDistancePath(path.PointsPath) * EPSFOM * Time.deltaTime;
        }
    }   
}
