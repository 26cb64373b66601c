using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PresentationTests
{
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

        Assert.Equal("hit", hit.clip.name);
        Assert.True(hit.isPlaying);
        path.PointsPath = new[] { Vector3.zero, Vector3.one };
        Engine.Step(0.05f);
        Assert.True(electroSource.isPlaying);
        path.PointsPath = new Vector3[0];
        Engine.Step(0.05f);
        Assert.False(electroSource.isPlaying);
        state.State = AICannonJellyState.FactoryState.Work;
        Assert.Equal("work", source.clip.name);
        Assert.True(source.loop && source.isPlaying);
        state.State = AICannonJellyState.FactoryState.Attack;
        Assert.False(source.isPlaying);
        body.velocity = new Vector3(0, 12, 0);
        Engine.Step(0.05f);
        Engine.Step(0.05f);
        Assert.Equal(1, ups);

        var music = new GameObject("Music");
        music.SetActive(false);
        music.AddComponent<AudioSource>();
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
}
