// The host's part for the menus and screens: the screen objects of "MainMenu", "LevelMapNew", "ShopUnlocks" and
// "SetupForBattle", and the dialog prefabs they open, built from the game's own classes. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>The menus' dialog prefabs, handed to Resources under the names the game loads them by.</summary>
    static void Menus()
    {
        Engine.AddResource("UIWindowOptions", OptionsDialog());
        Engine.AddResource("UIConfirmDialog", ConfirmDialog());
        Engine.AddResource("UIWindowShowPurchasedMech", AwardDialog("UIWindowShowPurchasedMech"));
        Engine.AddResource("UIWindowShowPurchasedMechUp", AwardDialog("UIWindowShowPurchasedMechUp"));
        Engine.AddResource("UIWindowTip", AwardDialog("UIWindowTip"));
        Engine.AddResource("UIBattleMenu", BattleMenuDialog());
        Engine.AddResource("UIDialogOfPersons", PersonsDialog());
        Engine.AddResource("UIDialogType/UIBattle", BattleHud());
        Engine.AddResource("DialogsOfStory", Story());
    }

    /// <summary>The screen objects of the menu scenes, made after the scene's camera and boot.</summary>
    static void MenusScene(string scene)
    {
        // Scene names other than the four below fall through with nothing built, so any other
        // scene gets no menu screen objects from here.
        switch (scene)
        {
            case "MainMenu":
                MainMenu();
                break;
            // The level map scene is the only one that gets two builders: the map screen and then
            // the separate counter panels.
            case "LevelMapNew":
                LevelMap();
                Counters();
                break;
            case "ShopUnlocks":
                MechanismShop();
                break;
            case "SetupForBattle":
                PreparingBattle();
                break;
        }
    }

    // ---- UI pieces ----

    public static GameObject Child(string name, Transform parent)
    {
        // The new object has no components besides its Transform; callers add what they need,
        // either directly or through the generic overload below.
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    public static T Child<T>(string name, Transform parent) where T : Component
    {
        // Returns the added component, not the object, so callers that still need the object go
        // through the component's gameObject or transform.
        return Child(name, parent).AddComponent<T>();
    }

    static Button UIButton(string name, Transform parent)
    {
        // An Image is added before the Button so the button has a graphic on the same object.
        GameObject go = Child(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>Makes <typeparamref name="T"/> on an inactive object, lets <paramref name="setup"/> fill its fields, then activates it (Awake runs then).</summary>
    static T Screen<T>(string name, Action<T, Transform> setup) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T screen = go.AddComponent<T>();
        setup(screen, go.transform);
        go.SetActive(true);
        return screen;
    }

    static GameObject Prefab<T>(string name, Action<T, Transform> setup) where T : MonoBehaviour
    {
        // Unlike Screen, the prefab is never activated here; it is filled through setup and handed
        // back, and Menus passes it to Engine.AddResource.
        GameObject prefab = Engine.CreatePrefab(name);
        setup(prefab.AddComponent<T>(), prefab.transform);
        return prefab;
    }

    // ---- dialogs ----

    static GameObject OptionsDialog()
    {
        return Prefab<UIWindowOptions>("UIWindowOptions", (w, t) =>
        {
            Set(w, "buttonClose", UIButton("Close", t));
            Set(w, "toggleSound", Child<Toggle>("Sound", t));
            Set(w, "toggleMusic", Child<Toggle>("Music", t));
            Set(w, "sliderSound", Child<Slider>("SoundVolume", t));
            Set(w, "sliderMusic", Child<Slider>("MusicVolume", t));
        });
    }

    static GameObject ConfirmDialog()
    {
        return Prefab<UIConfirmAction>("UIConfirmDialog", (w, t) =>
        {
            Set(w, "textQuestuion", Child<Text>("Question", t));
            // The OK button is assigned as a field directly, while the question text and the
            // cancel button are assigned through Set by field name.
            w._buttonOk = UIButton("OK", t);
            Set(w, "_buttonCancel", UIButton("Cancel", t));
        });
    }

    /// <summary>
    /// One builder serves three dialogs: Menus calls it with "UIWindowShowPurchasedMech",
    /// "UIWindowShowPurchasedMechUp" and "UIWindowTip", and only the prefab name differs between
    /// them.
    /// </summary>
    static GameObject AwardDialog(string name)
    {
        return Prefab<UIShowAward>(name, (w, t) =>
        {
            Set(w, "iconAward", Child<Image>("Icon", t));
            Set(w, "textCount", Child<Text>("Count", t));
        });
    }

    static GameObject BattleMenuDialog()
    {
        return Prefab<UIBattleMenu>("UIBattleMenu", (w, t) =>
        {
            w.buttonContinue = UIButton("Continue", t);
            w.buttonRestart = UIButton("Restart", t);
            w.buttonExit = UIButton("Exit", t);
            w.buttonSetting = UIButton("Setting", t);
        });
    }

    static GameObject PersonsDialog()
    {
        return Prefab<UIDialogOfPersons>("UIDialogOfPersons", (w, t) =>
        {
            Set(w, "leftBG", Child("LeftBG", t));
            Set(w, "rightBG", Child("RightBG", t));
            Set(w, "leftContainerOfText", Child("LeftText", t).transform);
            Set(w, "rightContainerOfText", Child("RightText", t).transform);
            Set(w, "imageLeftPeson", Child<Image>("LeftPerson", t));
            Set(w, "imageRightPeson", Child<Image>("RightPerson", t));
            Set(w, "textPeson", Child<Text>("Text", t));
        });
    }

    /// <summary>The battle HUD: level progress bar (its IProgress), energy bar, tips and pause buttons.</summary>
    static GameObject BattleHud()
    {
        return Prefab<UIBattle>("UIBattle", (hud, t) =>
        {
            GameObject progress = Child("ProgressLevel", t);
            progress.AddComponent<Image>();
            GameObject bar = Child("Bar", progress.transform);
            // The bar's "Bar" child is the moving part and the "Max" child below is its far end;
            // both are children of the progress object, which carries the ProgressBar3D.
            Set(progress.AddComponent<ProgressBar3D>(), "objectProgress", bar.transform);
            Set(progress.GetComponent<ProgressBar3D>(), "maxPoint", Child("Max", progress.transform).transform);
            // The HUD reads level progress from the same ProgressBar3D added two lines above;
            // GetComponent fetches that one instance again rather than adding a second.
            Set(hud, "sourceIProgressProgrammSpawnEnemy", progress.GetComponent<ProgressBar3D>());
            Set(hud, "energyProgressBar", Child("EnergyBar", t));
            // The energy group is an array holding a single object, the one carrying the
            // "EnergyGroup" Image.
            hud.objectsProgressEnergyGroup = new[] { Child<Image>("EnergyGroup", t).gameObject };
            Set(hud, "animProgressIcon", Child<Animator>("ProgressIcon", t));
            hud.buttonTips = UIButton("Tips", t);
            hud.buttonPause = UIButton("Pause", t);
        });
    }

    /// <summary>The story dialog: two lines, left then right.</summary>
    static DialogOptions Story()
    {
        var story = ScriptableObject.CreateInstance<DialogOptions>();
        // The second line is given a position below; the first keeps whatever position its
        // constructor sets.
        story.dialogs = new[] { new DialogOptions.dialogElement("Gnomes are coming!"), new DialogOptions.dialogElement("Save the candy.") };
        object right = story.dialogs[1];
        Set(right, "position", DialogOptions.PositionDialog.Right);
        story.dialogs[1] = (DialogOptions.dialogElement)right;
        return story;
    }

    // ---- scenes ----

    static void MainMenu()
    {
        Screen<UIMainMenu>("UIMainMenu", (menu, t) =>
        {
            Set(menu, "buttonPlay", UIButton("Play", t));
            Set(menu, "buttonShop", UIButton("Shop", t));
            Set(menu, "buttonOpenSetting", UIButton("Setting", t));
        });
        // The exit controller lives on its own object beside the menu screen rather than on it.
        new GameObject("ExitFromGame").AddComponent<ExitFromGameController>();
    }

    /// <summary>The level map: six locations with five points each along x (from 1: a marker at 0 counts as never placed), the player marker, award icons, buttons.</summary>
    static void LevelMap()
    {
        new GameObject("GiveAwardOfLocation").AddComponent<GiveAwardOfLocationController>();
        Screen<UILevelMap>("UILevelMap", (map, t) =>
        {
            GameObject player = Child("Player", t);
            var move = player.AddComponent<MoveTaskBase>();
            // The player's move task gets a speed of 20 but starts disabled; nothing here enables
            // it.
            move.Speed = 20f;
            move.enabled = false;
            var locations = new Behaviour[6];
            var icons = new GameObject[6];
            for (int i = 0; i < locations.Length; i++)
            {
                var location = Child<LocationOnMap>("Location " + i, t);
                Set(location, "indexLocation", i);
                // Each location gets five points in a row along x at 1 + i*10 + j*2; location 0
                // spans x = 1, 3, 5, 7, 9, and location 2's point 3 sits at 1 + 20 + 6 = 27, so
                // the locations never overlap.
                Set(location, "points", Enumerable.Range(0, 5).Select(j =>
                {
                    Transform point = Child("Point " + j, location.transform).transform;
                    point.position = new Vector3(1 + i * 10 + j * 2, 0f, 0f);
                    return point;
                }).ToArray());
                // The locations are collected as Behaviour so the whole array can be handed to the
                // map as its sources of progress.
                locations[i] = location;
                icons[i] = Child("Award " + i, t);
                // Each location index has a matching award icon with an Animator, so locations[i]
                // and icons[i] line up by index.
                icons[i].AddComponent<Animator>();
            }
            Set(map, "player", player);
            Set(map, "taskMovePlayer", move);
            Set(map, "sourcesProgress", locations);
            Set(map, "awardIcons", icons);
            // The starting pivot is the map screen's own transform.
            Set(map, "startingPivot", t);
            Set(map, "buttonExit", UIButton("Exit", t));
            Set(map, "buttonGameShop", UIButton("Shop", t));
            Set(map, "buttonPlayGame", UIButton("Play", t));
            Set(map, "scroll", Child<ScrollRect>("Scroll", t));
        });
    }

    /// <summary>The counters of candies, energy, spins, details, player level and location progress.</summary>
    static void Counters()
    {
        // Each counter is its own Screen object with a single text or image to fill; none of them
        // share a parent.
        Screen<UIPanelCountCandys>("Candys", (c, t) => Set(c, "textCount", Child<Text>("Count", t)));
        Screen<UIPanelCountEnergy>("Energy", (c, t) => Set(c, "textCount", Child<Text>("Count", t)));
        Screen<UIPanelCountSpins>("Spins", (c, t) => Set(c, "textCount", Child<Text>("Count", t)));
        // The player's details get one Detail entry whose text is a "Count" child.
        Screen<UIDetailsOfPlayer>("Details", (c, t) => Set(c, "details", new UIDetailsBase.Detail { text = Child<Text>("Count", t) }));
        Screen<UIPlayerLevel>("PlayerLevel", (c, t) => Set(c, "textLevel", Child<Text>("Level", t)));
        Screen<UIProgressLocation>("ProgressLocation", (c, t) => Set(c, "progressBar", Child<Image>("Bar", t)));
    }

    /// <summary>Mechanisms of the shop: traps in the first section, the rest in the second.</summary>
    public static readonly TypeBehaviourMechanism[][] ShopSections =
    {
        new[] { TypeBehaviourMechanism.TrapStun, TypeBehaviourMechanism.TrapSpring, TypeBehaviourMechanism.TrapCage },
        new[] { TypeBehaviourMechanism.TrapScarecrow, TypeBehaviourMechanism.TrapAddForceMass },
    };

    static void MechanismShop()
    {
        Screen<UIMechanismShop>("UIMechanismShop", (shop, t) =>
        {
            var options = ScriptableObject.CreateInstance<BalanceMechanismsOptions>();
            // Every value of the enum gets a balance entry. The price is 5 + 3 times the type's
            // position in the flattened shop sections: TrapStun 5, TrapSpring 8, TrapCage 11,
            // TrapScarecrow 14, TrapAddForceMass 17. A type absent from the sections gets -1 from
            // Array.IndexOf, giving 5 - 3 = 2.
            options.mechanisms = ((TypeBehaviourMechanism[])Enum.GetValues(typeof(TypeBehaviourMechanism)))
                .Select(type => new BalanceMechanism(type) { costCandys = 5 + 3 * Array.IndexOf(ShopSections.SelectMany(s => s).ToArray(), type) }).ToArray();
            foreach (BalanceMechanism mechanism in options.mechanisms)
            {
                // Every mechanism needs 2 details to craft and 4 to upgrade, the same for all
                // types.
                Set(mechanism, "neededParts", new DataParts { NPRC_Details = 2 });
                Set(mechanism, "countDetailsUpgrade", new DataParts { NPRC_Details = 4 });
            }
            Set(shop, "mechanismOption", options);
            Set(shop, "mediaPlayer", Child<MediaPlayer>("MediaPlayer", t));
            Set(shop, "videoTexture", Child("Video", t));
            Set(shop, "spriteLoading", Child<SpriteRenderer>("Loading", t));
            Set(shop, "toogleUpgrade", Child<Toggle>("Upgrade", t));
            Set(shop, "iconUpgrade", Child("IconUpgrade", t));
            Set(shop, "icon_upgrade", Child("Icon_upgrade", t));
            // The craft details panel is a plain UIDetailsBase on a child object, filled with one
            // Detail whose text is nested under it.
            var details = Child<UIDetailsBase>("Details", t);
            Set(details, "details", new UIDetailsBase.Detail { text = Child<Text>("Count", details.transform) });
            Set(shop, "UIDetailsCraft", details);
            // The shop receives the UIContentButton component of the prefab made by ContentButton,
            // not its GameObject.
            Set(shop, "prefabButtonContent", ContentButton());
            Set(shop, "button_CloseWindow", UIButton("Close", t));
            Set(shop, "buttonBuySelectionContent", UIButton("Buy", t));
            Set(shop, "buttonSelectPreview", UIButton("Preview", t));
            Set(shop, "buttonSelectNext", UIButton("Next", t));
            Set(shop, "progressBarPower", Child<Image>("Power", t));
            Set(shop, "progressBarPowerUpgrade", Child<Image>("PowerUpgrade", t));
            Set(shop, "textNameSelectedContent", Child<Text>("Name", t));
            Set(shop, "textCostSelectedContent", Child<Text>("Cost", t));
            Set(shop, "contentDefaut", new UIMechanismShop.ContentDataGameStore());
            // One section per ShopSections entry: section 0 lists the three traps and section 1
            // the other two. The index i names the scroll "Section i" and its toggle "Tab i".
            shop.sectionData = ShopSections.Select((types, i) =>
            {
                var scroll = Child<ScrollRectSnap>("Section " + i, t);
                scroll.content = Child<RectTransform>("Content", scroll.transform);
                return new UIMechanismShop.SectionData
                {
                    contentData = types.Select(type => new UIMechanismShop.ContentDataGameStore { typeMechanism = type, NameMechanims = type.ToString() }).ToList(),
                    scroll = scroll,
                    toggle = Child<Toggle>("Tab " + i, t),
                    objectActiveOnlySectionActive = scroll.gameObject,
                    parentButtonsGroup = scroll.content,
                };
            }).ToArray();
        });
    }

    static UIContentButton ContentButton()
    {
        GameObject prefab = Engine.CreatePrefab("ContentButton");
        var button = prefab.AddComponent<UIContentButton>();
        // The RectTransform is added before the children are made, so the "Available" image and
        // the toggle are parented to it.
        button.root = prefab.AddComponent<RectTransform>();
        button.button = prefab.AddComponent<Button>();
        button.image = prefab.AddComponent<Image>();
        button.imageAvailable = Child<Image>("Available", prefab.transform);
        Set(button, "toogleUpgrade", Child<Toggle>("Upgrade", prefab.transform));
        return button;
    }

    static void PreparingBattle()
    {
        Screen<UIPreparingBattle>("UIPreparingBattle", (screen, t) =>
        {
            Set(screen, "buttonShop", UIButton("Shop", t));
            Set(screen, "buttonPlay", UIButton("Play", t));
            // The toggle template is a separate prefab holding an Image and a Toggle; the screen
            // gets the Toggle component and a "Mechanisms" child as the parent for the toggles.
            GameObject toggle = Engine.CreatePrefab("Mechanism");
            toggle.AddComponent<Image>();
            Set(screen, "prefabToggleMechanism", toggle.AddComponent<Toggle>());
            Set(screen, "parentToggles", Child("Mechanisms", t).transform);
        });
    }

    /// <summary>
    /// What the battle HUD and pause menu stand on in a battle scene: the player's weapons (electricity on), the registry, the battle's
    /// progress processes (their prefabs in the battle options) and the functional groups, as the battle's own builders make them.
    /// </summary>
    public static void BattleScreens()
    {
        // Both weapon prefabs are registered under the "TypeWeaponsOfPlayer/" path; they are empty
        // prefabs from Engine.CreatePrefab.
        Engine.AddResource("TypeWeaponsOfPlayer/Electrisity_PC", Engine.CreatePrefab("Electrisity_PC"));
        Engine.AddResource("TypeWeaponsOfPlayer/Electrisity_Mobile", Engine.CreatePrefab("Electrisity_Mobile"));
        // The battle options come from GameDataManager, and their two progress prefabs are
        // replaced on that object before the battle objects below are made.
        BattleOptions options = GameDataManager.GetBattleOptions();
        options.prefabGM = ProgressPrefab("GM");
        options.prefabSpawnerJelly = ProgressPrefab("SpawnerJelly");
        // The weapons manager's Electrisity field is set to true before its object is activated.
        Screen<WeaponsManager>("WeaponsManager", (w, t) => Set(w, "Electrisity", true));
        new GameObject("ObjectsOfScene").AddComponent<Torvalio.RegistrGameObjects.ObjectsOfScene>();
        new GameObject("BattleProcessed").AddComponent<BattleProcessed>();
        new GameObject("BattleScripts").AddComponent<BattleFunctionalGroups>();
    }

    static GameObject ProgressPrefab(string name)
    {
        GameObject prefab = Engine.CreatePrefab(name);
        var progress = prefab.AddComponent<ProgressBar3D>();
        // The moving part and the max point are both the prefab's own transform, so the bar's
        // moving part and its end are the same transform.
        Set(progress, "objectProgress", prefab.transform);
        Set(progress, "maxPoint", prefab.transform);
        return prefab;
    }
}
