/*
 * ScriptableObject describing a location: its award, battle options, purchase-window title,
 * mechanisms granted free on purchase, and new gnome types. TitleLocation prefers the localized
 * text when a TranslatableStringSelector is assigned, and otherwise returns the plain
 * titleLocation string.
 */
using Torvalio.Localization;
using UnityEngine;

[CreateAssetMenu(fileName = "LocationOptions", menuName = "SettingFiles/LocationOptions")]
public class LocationOptions : ScriptableObject {
    [SerializeField] TranslatableStringSelector titleLocationTranslatable;

    [SerializeField] public AwardsOfLocation award;

    public BattleOptions battleOptions;

    [Tooltip("Заголовок окна покупки данной локации")]
    [SerializeField] private string titleLocation = "Location 1";
    
    [Tooltip("Механизы которые будут бесплатно выданы игроку после покупки данной локации")]
    [SerializeField] private TypeBehaviourMechanism[] freeMechanism = new TypeBehaviourMechanism[0];

    [SerializeField] private TypeBehaviourGnomes[] newGnomes = new TypeBehaviourGnomes[0];


    public TypeBehaviourMechanism[] FreeMechanism {
        get { return freeMechanism; }
        set { freeMechanism = value; }
    }

    public TypeBehaviourGnomes[] NewGnomes {
        get {
            return newGnomes;
        }

        set {
            newGnomes = value;
        }
    }

    public string TitleLocation {
        get {
            if(titleLocationTranslatable != null) {
                return titleLocationTranslatable.GetText();
            }
            return titleLocation;
        }
        // The setter changes only the fallback string, so it has no visible effect while a
        // selector is assigned.
        set {
            titleLocation = value;
        }
    }



}
