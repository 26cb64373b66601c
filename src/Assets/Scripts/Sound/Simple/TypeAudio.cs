/// <summary>
/// Sorts audio into two kinds: single sounds and music.
/// </summary>
public enum TypeAudio
{
    sound,
    music
}
