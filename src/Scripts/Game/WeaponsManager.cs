/*
 * Builds the player's weapon objects from a set of inspector switches and lets other code remove
 * and restore them while the scene runs. Awake fills a map from weapon type to its switch.
 * OnEnable creates a prefab for each switched-on type and stores it in the created map, and
 * OnDisable destroys every stored object and clears that map. DisableSomeWeapons moves live
 * weapons into the disabled list, and EnableSomeWeapons rebuilds the listed ones.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

public class WeaponsManager : MonoBehaviour { 
    #region Singleton
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so a later instance replaces an
    /// earlier one.
    /// </summary>
    public static WeaponsManager i;
    #endregion

    #region SerializeField
    /// <summary>
    /// Each switch decides whether its weapon is created; Awake copies it into dictLockedWeapons
    /// under one fixed type.
    /// </summary>
    [SerializeField] private bool Electrisity;
    [SerializeField] private bool Stun;
    [SerializeField] private bool Dragable;
    /// <summary>
    /// FormerlySerializedAs keeps values saved under the name Drag loading into this field.
    /// </summary>
    [SerializeField, FormerlySerializedAs("Drag")] private bool ThrowEnemy;
    [SerializeField] private bool TeslaTotem;
    [SerializeField] private bool TeslaTotemMulti;
    [SerializeField] private bool ElectrisityMulti;
    #endregion

    #region fields
    private Dictionary<TypeWeaponsOfPlayer, bool> dictLockedWeapons = new Dictionary<TypeWeaponsOfPlayer, bool>();
    #endregion

    public Dictionary<TypeWeaponsOfPlayer, GameObject> dictCreatedWeapons = new Dictionary<TypeWeaponsOfPlayer, GameObject>();
    public List<TypeWeaponsOfPlayer> listDisabledWeapons = new List<TypeWeaponsOfPlayer>(); 

    /// <summary>
    /// Read once in Awake, so only the mobile or only the PC electricity variant is keyed,
    /// depending on the input mode at that moment.
    /// </summary>
    private static TypeWeaponsOfPlayer namePrefabElectrisity {
        get {
            if (MobileInputOption.NowMobileInputDinamycs) {
                return TypeWeaponsOfPlayer.Electrisity_Mobile;
            }
            else {
                return TypeWeaponsOfPlayer.Electrisity_PC;
            }
        }
    }

    #region systemMethods
    private void Awake() {
        i = this;

        dictLockedWeapons = new Dictionary<TypeWeaponsOfPlayer, bool>();
        dictLockedWeapons.Add(namePrefabElectrisity, Electrisity);
        dictLockedWeapons.Add(TypeWeaponsOfPlayer.StunWeapon, Stun);
        dictLockedWeapons.Add(TypeWeaponsOfPlayer.ThrowEnemyWeapon, ThrowEnemy);
        dictLockedWeapons.Add(TypeWeaponsOfPlayer.TeslaTotemWeapon, TeslaTotem);
        dictLockedWeapons.Add(TypeWeaponsOfPlayer.MultiTeslaTotemWeapon, TeslaTotemMulti);
        dictLockedWeapons.Add(TypeWeaponsOfPlayer.ElectrisityMulti, ElectrisityMulti);
        dictLockedWeapons.Add(TypeWeaponsOfPlayer.DragWeapon, Dragable);
    }

    private void OnEnable() {
        // A non-empty map means creation already happened; skipping it keeps Add from throwing on
        // a duplicate key.
        if (dictCreatedWeapons.Count > 0) {
            return;
        }

        foreach (KeyValuePair<TypeWeaponsOfPlayer, bool> item in dictLockedWeapons) {
            if (item.Value) {
                dictCreatedWeapons.Add(item.Key, BuilderFromResources.MakePrefabByType(item.Key));
            }
        }
    }

    private void OnDisable() {
        foreach (KeyValuePair<TypeWeaponsOfPlayer, GameObject> item in dictCreatedWeapons) {
            // DestroyImmediate removes the objects at once, and clearing the map lets the next
            // OnEnable build a fresh set.
            DestroyImmediate(item.Value);
        }
        dictCreatedWeapons.Clear();
    }
    #endregion

    /// <summary>
    /// Types with no live object are ignored, so a weapon that was never created or is already
    /// disabled is not listed twice.
    /// </summary>
    public void DisableSomeWeapons(params TypeWeaponsOfPlayer[] weapons) {
        for (int i = 0; i < weapons.Length; i++) {
            TypeWeaponsOfPlayer item = weapons[i];
            if (dictCreatedWeapons.ContainsKey(item)) {
                DestroyImmediate(dictCreatedWeapons[item]);
                dictCreatedWeapons.Remove(item);
                listDisabledWeapons.Add(item);
            }
        }
    }

    /// <summary>
    /// Rebuilds each listed type that has no live object, skips ones already present, then empties
    /// the list.
    /// </summary>
    public void EnableSomeWeapons() {
        for (int i = 0; i < listDisabledWeapons.Count; i++) {
            TypeWeaponsOfPlayer item = listDisabledWeapons[i];
            if (!dictCreatedWeapons.ContainsKey(item)) {
                dictCreatedWeapons.Add(item, BuilderFromResources.MakePrefabByType(item));
            }
        }
        listDisabledWeapons.Clear();
    }
}
