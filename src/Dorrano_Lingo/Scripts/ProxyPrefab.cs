/*
 * Stands in for a prefab chosen at runtime by platform, prefab category, location and battle
 * level. Awake builds ten numbered prefab names per location, resolves a Resources path from
 * LevelLoader and MobileInputOption state, then loads and instantiates the prefab as this proxy's
 * child. In Start the instance moves to the proxy's parent and the proxy destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProxyPrefab : MonoBehaviour
{
    static string[] namesFolderLocation = new string[] { "OutDoors", "OutDoors 2" };

    /// <summary>
    /// Only PentHouse and Forest have folders; any other current location makes nameFolderLocation
    /// throw KeyNotFoundException.
    /// </summary>
    static Dictionary<TypeLocation, string> dictNamesFolderLocation = new Dictionary<TypeLocation, string>()
     { { TypeLocation.PentHouse, namesFolderLocation[0]},
      { TypeLocation.Forest, namesFolderLocation[1]} };

    Dictionary<TypeLocation, string[]> dictNamesPrefabs = new Dictionary<TypeLocation, string[]>();
    [SerializeField]
    protected string nameFolderType;
    [SerializeField]
    string namesPrefabs;
    [SerializeField]
    protected string nameDefautPrefab;
    [HideInInspector]
    public GameObject instance;

    protected string nameFolderPlatform
    {
        get
        {
            if (MobileInputOption.NowMobileInputDinamycs)
                return "BalanceMobile";
            else
                return "BalanceWeb";
        }
    }
    protected string nameFolderLocation
    {
        get
        {
            return dictNamesFolderLocation[LevelLoader.currentTypeLocation];
        }
    }
    protected string pathToPrefab
    {
        get
        {
            // In a demo battle currentNamePrefab always yields nameDefautPrefab, so the path is
            // that bare name with no platform, type or location folders.
            if (LevelLoader.isDemoBattleLevel)
                return currentNamePrefab;
            else
                return nameFolderPlatform + "/" + nameFolderType + "/" + nameFolderLocation + "/" + currentNamePrefab;
        }
    }
    string[] currentNamesPrefas
    {
        get
        {
            return dictNamesPrefabs[LevelLoader.currentTypeLocation];
        }
    }
    string currentNamePrefab
    {
        get
        {
            int indexLevel = LevelLoader.currentBattleLevelOnLocation;
            int lenthEndArr = currentNamesPrefas.Length - 1;
            // Levels past the list use the default prefab. With ten names the last index is 9, so
            // level index 12 loads nameDefautPrefab.
            if (indexLevel > lenthEndArr || LevelLoader.isDemoBattleLevel)
                return nameDefautPrefab;
            else
                return currentNamesPrefas[indexLevel];
        }
    }
    void Awake()
    {
        dictNamesPrefabs = new Dictionary<TypeLocation, string[]>();
        dictNamesPrefabs.Add(TypeLocation.PentHouse, GetNamesPrefabsForLocation(1));
        dictNamesPrefabs.Add(TypeLocation.Forest, GetNamesPrefabsForLocation(2));
        Create();
    }
    void Start()
    {
        // The instance is reparented before the proxy is destroyed on the next line, because
        // destroying a GameObject also destroys its children.
        instance.transform.parent = transform.parent;
        Destroy(gameObject);
    }
    private void Create()
    {
        Object prefab = Resources.Load(pathToPrefab);
        instance = Instantiate(prefab) as GameObject;
        instance.transform.parent = transform;
    }
    string[] GetNamesPrefabsForLocation(int indexLocation)
    {
        // Location 1 numbers its names from 1 and any other index from 11. With namesPrefabs
        // "Wall", PentHouse gets "Wall 1" to "Wall 10" and Forest gets "Wall 11" to "Wall 20".
        int offset = indexLocation == 1 ? 1 : 11;
        int countPrefabsOnLocation = 10;
        string[] names = new string[countPrefabsOnLocation];
        for (int i = 0; i < countPrefabsOnLocation; i++)
        {
            names[i] = namesPrefabs + " " + (i + offset);
        }
        return names;
    }
}
