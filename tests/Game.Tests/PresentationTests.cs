/*
 * Checks presentation components: sounds, animator drivers, camera shake and moves, pause
 * switches, input detection, platform prefab proxies, ragdoll pose blending, the setup scroll and
 * the boss hint. Most tests build a small object inactive, set private fields by name through
 * Host.Set or Host.Add, and then activate it so the components start with those values. The test
 * then changes a source such as a state, a path, a velocity, a progress bar, a toggle or a touch,
 * steps the engine, and reads the output back from audio sources, animators, transforms and
 * colors. Every test ends by requiring Engine.Exceptions to be empty.
 */
using System.Linq;
using Torvalio.AnimatorsController;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PresentationTests
{
    /// <summary>
    /// Makes a 1000-sample mono clip at 100 Hz, 10 seconds long, named so the tests can check which
    /// clip was loaded.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1000, 1, 100, false);
    }

    [Fact]
    public void C8_SoundsPlayOnStartOnAPathOnAStateAndOnAForceAndAPlaceReplacesTheMusic()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        AudioData.audioCustumSetting = new AudioData.AudioCustumSetting();
        var go = new GameObject("Sounds");
        // Every sound component is attached while the object is inactive, so the clips, path,
        // state source and event are set before any of them start.
        go.SetActive(false);
        AudioSource source = go.AddComponent<AudioSource>();
        AudioSource hit = Host.Child<AudioSource>("Hit", go.transform);
        Host.Set(hit.gameObject.AddComponent<SoundPlayer>(), "clips", new[] { Clip("hit") });
        var path = Host.RulesSearch<SearchTargets.SearchByPath>(go, 5f);
        var electro = go.AddComponent<SoundElectro>();
        electro.sourcePath = path;
        AudioSource electroSource = Host.Child<AudioSource>("Electro", go.transform);
        electroSource.clip = Clip("zap");
        Host.Set(electro, "audioSource", electroSource);
        AICannonJellyState state = go.AddComponent<AICannonJellyState>();
        var byState = go.AddComponent<SoundFromChangeState>();
        var forState = new SoundFromChangeState.SettingAudioForState { clips = new[] { Clip("work") }, states = new[] { (int)AICannonJellyState.FactoryState.Work }, isLoop = true };
        Host.Set(byState, "sounds", new[] { forState });
        Host.Set(byState, "sourceBahaviuor", state);
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var force = go.AddComponent<SoundFromForce>();
        int ups = 0;
        var onUp = new UnityEvent();
        onUp.AddListener(() => ups++);
        Host.Set(force, "OnUpForce", onUp);
        go.SetActive(true);
        Engine.Step(0.05f);

        // SoundPlayer plays its clip on start. SoundElectro plays while its path has points and
        // stops when the path is empty.
        Assert.Equal("hit", hit.clip.name);
        Assert.True(hit.isPlaying);
        path.PointsPath = new[] { Vector3.zero, Vector3.one };
        Engine.Step(0.05f);
        Assert.True(electroSource.isPlaying);
        path.PointsPath = new Vector3[0];
        Engine.Step(0.05f);
        Assert.False(electroSource.isPlaying);
        // Entering Work loads the looping "work" clip into the object's own source and plays it.
        // Attack stops that source, and both happen without a step.
        state.State = AICannonJellyState.FactoryState.Work;
        Assert.Equal("work", source.clip.name);
        Assert.True(source.loop && source.isPlaying);
        state.State = AICannonJellyState.FactoryState.Attack;
        Assert.False(source.isPlaying);
        // An upward velocity of 12 on the kinematic body must fire OnUpForce exactly once over the
        // next two steps.
        body.velocity = new Vector3(0, 12, 0);
        Engine.Step(0.05f);
        Engine.Step(0.05f);
        Assert.Equal(1, ups);

        var music = new GameObject("Music");
        music.SetActive(false);
        music.AddComponent<AudioSource>();
        // Automatic track choice and play on start are off, so only ReplaceMusic decides what
        // plays. Enabling the place makes MusicPlayer.i switch to and play "theme".
        Host.Set(music.AddComponent<MusicPlayer>(), "avtoCaseTrack", false);
        Host.Set(music.GetComponent<MusicPlayer>(), "PlayOnStart", false);
        music.SetActive(true);
        var place = new GameObject("Place");
        place.SetActive(false);
        Host.Set(place.AddComponent<ReplaceMusic>(), "clip", AudioClip.Create("theme", 60000, 1, 100, false));
        place.SetActive(true);
        Engine.Step(0.05f);
        Assert.Equal("theme", MusicPlayer.i.activeClip.name);
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_StateSetsTriggersAndOverridesProgressSetsItsFloatAndAToggleItsTriggers()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        GameObject go = Host.Inactive("Factory", Vector3.zero);
        AICannonJellyState state = go.AddComponent<AICannonJellyState>();
        // Host.AnimatorOf attaches each driver with its own animator. Triggers are read back
        // through GetBool.
        Animator trigger = Host.AnimatorOf<AnimationBySetTrigger>(go, state);
        var work = new AnimationBySetTriggerOverride.OverrideStateOptions { state = (int)AICannonJellyState.FactoryState.Work };
        Host.Set(work, "triggers", new[] { "WorkA", "WorkB" });
        Animator overridden = Host.AnimatorOf<AnimationBySetTriggerOverride>(go, state, "overridesOfState", new[] { work });
        ProgressBar3D bar = Host.ProgressSource();
        Animator progress = Host.AnimatorOf<AnimationControllerByProgress>(go, bar);
        Toggle toggle = Host.Child<Toggle>("Toggle", go.transform);
        Animator byToggle = Host.Child<Animator>("ToggleAnim", go.transform);
        Host.Add<AnimByToggleState>(go, "anim", byToggle, "toggle", toggle);
        go.SetActive(true);
        Engine.Step(0.1f);
        // The toggle starts off, so AnimByToggleState sets "Disable" on start, and turning it on
        // sets "Enable".
        Assert.True(byToggle.GetBool("Disable"));

        // The plain trigger driver fires the state's number, "2" for Work and "5" for Attack. The
        // override replaces the trigger for Work with its own list: the first entry gives WorkA
        // and the next entry gives WorkB, while Attack keeps "5".
        state.State = AICannonJellyState.FactoryState.Work;
        Assert.True(trigger.GetBool("2"));
        Assert.True(overridden.GetBool("WorkA") && !overridden.GetBool("2"));
        state.State = AICannonJellyState.FactoryState.Attack;
        Assert.True(trigger.GetBool("5") && overridden.GetBool("5"));
        state.State = AICannonJellyState.FactoryState.Work;
        Assert.True(overridden.GetBool("WorkB"));
        // The progress driver copies the bar's value into the "progress" float after one step.
        bar.Progress = 0.3f;
        Engine.Step(0.1f);
        Assert.Equal(0.3f, progress.GetFloat("progress"));
        toggle.isOn = true;
        Assert.True(byToggle.GetBool("Enable"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_AGnomesAnimationGoesWithItsMoveSpeedOnlyWhileItMoves()
    {
        Host.GnomeKindsScene(new Vector3(1, 0.25f, 2));
        GameObject prefab = Host.GnomeWithAnimSpeed();
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", prefab);
        GameObject gnome = BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, new Vector3(8, 0, 0), Quaternion.identity);
        var brain = gnome.GetComponent<GnomeWithInventory>();
        Animator animator = gnome.GetComponentInChildren<Animator>();

        // While moving, the animator speed follows the move speed. Setting 6 gives 2, so the first
        // value of 4/3 matches a speed of 4 at the same ratio. Once the gnome reaches Action the
        // speed goes back to 1.
        Assert.True(Engine.Run(() => brain.State == GnomeState.Move, 2f));
        Assert.Equal(4f / 3f, animator.speed, 3);
        gnome.GetComponent<MoveTask>().Speed = 6f;
        Assert.Equal(2f, animator.speed, 3);
        Assert.True(Engine.Run(() => brain.State == GnomeState.Action, 5f));
        Assert.Equal(1f, animator.speed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_StateShakesTheCameraAndPlaysFxTheCameraMovesBetweenViewsAndObjectsComeToIt()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Host.PresentationFx(TypeParticleSystem.FxSmokeDeath);
        int moves = 0;
        var onChange = new UnityEvent();
        onChange.AddListener(() => moves++);
        CameraMovenment rig = Host.CameraRig(onChange);
        Camera.main.gameObject.AddComponent<CameraShake>();
        GameObject go = Host.Inactive("Factory", new Vector3(3, 0, 0));
        AICannonJellyState state = go.AddComponent<AICannonJellyState>();
        var shake = new ActionFromChangeState.ExecuteActionByState { states = new[] { (int)AICannonJellyState.FactoryState.Attack } };
        Host.Set(shake, "action", go.AddComponent<SomeAction.CamShake>());
        Host.Add<ActionFromChangeState>(go, "sourceBahaviuor", state, "_actions", new[] { shake });
        var fx = new FxFromChangeState.SettingFxForState { fx = TypeParticleSystem.FxSmokeDeath, states = new[] { (int)AICannonJellyState.FactoryState.Work } };
        Host.Add<FxFromChangeState>(go, "sourceBahaviuor", state, "fx", new[] { fx });
        go.SetActive(true);
        Engine.Step(0.1f);

        // Work starts the smoke effect under the object, and Attack stops it and shakes the
        // camera. The camera leaves its place on the next step and is still again after 12.
        state.State = AICannonJellyState.FactoryState.Work;
        FxGroup smoke = go.GetComponentInChildren<FxGroup>();
        Assert.True(smoke.isPlayning());
        state.State = AICannonJellyState.FactoryState.Attack;
        Assert.False(smoke.isPlayning());
        Vector3 origin = Camera.main.transform.position;
        Engine.Step(0.1f);
        Assert.NotEqual(origin, Camera.main.transform.position);
        Engine.Run(12f, 0.1f);
        Vector3 settled = Camera.main.transform.position;
        Engine.Step(0.1f);
        Assert.Equal(settled, Camera.main.transform.position);

        bool arrived = false;
        // MoveToView runs the callback on arrival and fires the rig's change event once. The
        // camera's parent then ends within 0.1 of the ViewWorkShop point.
        rig.MoveToView(() => arrived = true, TypePointCamera.ViewWorkShop);
        Assert.True(Engine.Run(() => arrived, 3f, 0.1f));
        Assert.Equal(1, moves);
        Transform root = Camera.main.transform.parent;
        Assert.True(Vector3.Distance(root.position, rig.dictionaryPointsView[TypePointCamera.ViewWorkShop].position) <= 0.1f);
        GameObject follower = Host.Inactive("Follower", Vector3.zero);
        // With avtoMoveToCam on, the follower moves to the camera parent's position as soon as it
        // is activated.
        Host.Add<MoveMeToCam>(follower, "avtoMoveToCam", true);
        follower.SetActive(true);
        Assert.Equal(root.position, follower.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_PauseSwitchesBehavioursOffATouchMakesTheInputMobileAndAProxyLoadsThePlatformsPrefab()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Engine.Step(0.1f);
        GameObject go = Host.Inactive("Mechanism", Vector3.zero);
        var move = go.AddComponent<MoveTaskBase>();
        // PauseToEnable turns its listed behaviours off when PauseManager is paused and back on
        // when it unpauses, with no step needed.
        Host.Add<PauseToEnable>(go, "behaviours", new MonoBehaviour[] { move });
        go.SetActive(true);
        PauseManager.IsPaused = true;
        Assert.False(move.enabled);
        PauseManager.IsPaused = false;
        Assert.True(move.enabled);

        // Prefabs exist under both the BalanceWeb and BalanceMobile folders. The proxy is cloned
        // before activation so the copy still has its own first start to make once mobile input is
        // on.
        Host.ProxiedPrefab("BalanceWeb/Waves/OutDoors/Wave 1");
        Host.ProxiedPrefab("BalanceMobile/Waves/OutDoors/Wave 1");
        GameObject parent = new GameObject("Balance");
        GameObject proxy = Host.Inactive("Proxy", Vector3.zero);
        proxy.transform.parent = parent.transform;
        Host.Add<ProxyPrefab>(proxy, "nameFolderType", "Waves", "namesPrefabs", "Wave", "nameDefautPrefab", "Wave default");
        GameObject mobileProxy = Object.Instantiate(proxy, parent.transform);
        // Without touch input, activation makes the web prefab under the proxy's parent, and the
        // proxy object is destroyed by the next step.
        proxy.SetActive(true);
        GameObject web = proxy.GetComponent<ProxyPrefab>().instance;
        Engine.Step(0.1f);
        Assert.True(proxy == null);
        Assert.Equal("BalanceWeb/Waves/OutDoors/Wave 1(Clone)", web.name);
        Assert.Equal(parent.transform, web.transform.parent);

        var detector = new GameObject("Input").AddComponent<MobileInputDetector>();
        try
        {
            Engine.Step(0.1f);
            Assert.False(MobileInputOption.NowMobileInputDinamycs);
            // A began touch turns on mobile input, and the detector destroys itself. The copied
            // proxy then makes the BalanceMobile prefab.
            Engine.SetTouches(new Touch { position = new Vector2(10, 10), phase = TouchPhase.Began });
            Engine.Step(0.1f);
            Assert.True(MobileInputOption.NowMobileInputDinamycs);
            Assert.True(detector == null);
            mobileProxy.SetActive(true);
            Assert.Equal("BalanceMobile/Waves/OutDoors/Wave 1(Clone)", mobileProxy.GetComponent<ProxyPrefab>().instance.name);
        }
        finally
        {
            // The flag is static, so it is set back to false even if an assertion fails, and later
            // tests do not start in mobile mode.
            MobileInputOption.NowMobileInputDinamycs = false;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_MixPoseHoldsTheMeshUnderTheRagdollThenLeavesItAndBlendsToTheCachedPose()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Engine.Step(0.1f);
        Transform gnome = new GameObject("Gnome").transform;
        MixPose mix = Host.RagdollMesh(gnome);
        Transform bone = mix.rootRagdoll.GetChild(0);
        // On activation the ragdoll root moves under the gnome and the mesh under the ragdoll.
        // SetupExitFromRagdoll reverses this and freezes the ragdoll's rigidbody.
        mix.gameObject.SetActive(true);
        Assert.Equal(gnome, mix.rootRagdoll.parent);
        Assert.Equal(mix.rootRagdoll, mix.transform.parent);

        mix.SetupExitFromRagdoll();
        Assert.Equal(gnome, mix.transform.parent);
        Assert.Equal(mix.transform, mix.rootRagdoll.parent);
        Assert.Equal(RigidbodyConstraints.FreezeAll, mix.rootRagdoll.GetComponent<Rigidbody>().constraints);
        // After one step the bone's local y has only partly blended, so it lies between 1.05 and
        // 1.95. After a further 1 it is exactly at the cached pose (0,1,0).
        mix.StartCoroutine(mix.UpCoeefLerp());
        Engine.Step(0.1f);
        Assert.InRange(bone.localPosition.y, 1.05f, 1.95f);
        Engine.Run(1f, 0.1f);
        Assert.Equal(new Vector3(0, 1, 0), bone.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C10_SetupScrollSnapsOverTheOwnedMechanismsBeyondFourAndItemsShrinkWithDistance()
    {
        Host.Build();
        Engine.LoadScene("SetupForBattle");
        Engine.Step(0.1f);
        foreach (TypeBehaviourMechanism type in System.Enum.GetValues(typeof(TypeBehaviourMechanism)))
        {
            // Adds mechanisms in enum order until six are owned. The length is checked on each
            // pass, so no more are added after the sixth.
            if (GameDataManager.GetAvilableMechanism().Length < 6 && !GameDataManager.GetAvilableMechanism().Contains(type))
            {
                GameDataManager.AddAvilableMechanism(type);
            }
        }
        var (scroll, items) = Host.SetupScrolls();
        Engine.Step(0.1f);
        // Item scale falls with distance from the center, so the first three item scales read 1,
        // 0.75 and 0.5.
        Assert.Equal(new[] { 1f, 0.75f, 0.5f }, items.Select(a => a.localScale.x));

        // MoveRight snaps to the end at 1, and a second MoveRight stays clamped there. MoveLeft
        // returns to 0, and each snap gets 0.5 in 0.05 steps to finish.
        scroll.MoveRight();
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(1f, scroll.horizontalNormalizedPosition);
        scroll.MoveRight();
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(1f, scroll.horizontalNormalizedPosition);
        scroll.MoveLeft();
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(0f, scroll.horizontalNormalizedPosition);
        // Moving the first item to x = -3 takes it away from the center, so its scale drops from 1
        // to 0.5 after one step.
        items[0].position = new Vector3(-3, 0, 0);
        Engine.Step(0.1f);
        Assert.Equal(new[] { 0.5f, 0.75f, 0.5f }, items.Select(a => a.localScale.x));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void C5_OnABossLevelTheHudFocusesThePlayerOnTheBossUntilItIsHit()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        Engine.Step(0.1f);
        // Level 10 makes the battle a boss level, which the test confirms through isBosssLevel
        // before it looks for the hint.
        GameDataManager.GetPlayerProgress().LevelPlayer = 10;
        SceneManager.sceneLoaded += (scene, mode) => Host.BattleScreens();
        LevelLoader.LoadSelectedBattle();
        Assert.True(Engine.Run(() => SceneManager.GetActiveScene().name == "1 PentHouse" && !LevelLoader.isChangeActiveScene, 5f, 0.1f));
        Engine.Step(0.1f);
        Assert.True(GameDataManager.isBosssLevel);
        var icon = (Animator)Host.Get(UIBattle.i, "animProgressIcon");
        Engine.Run(3f, 0.1f);
        // After the boss appears, "Focus 2" must stay off for 4 and then turn on within the next
        // 6.
        DamageRecerver boss = Host.BossForTip();
        Engine.Run(4f, 0.1f);
        Assert.False(icon.GetBool("Focus 2"));
        Assert.True(Engine.Run(() => icon.GetBool("Focus 2"), 6f, 0.1f));

        // The trigger is cleared by hand before the boss is hit, so the check after 10 shows that
        // the hit stopped the hint from firing again.
        icon.ResetTrigger("Focus 2");
        boss.OnGetHit.Invoke();
        Engine.Run(10f, 0.1f);
        Assert.False(icon.GetBool("Focus 2"));
        Assert.Empty(Engine.Exceptions);
    }
}
