/*
 * Writes the player's level number into a text field once, at Start, so later level changes are
 * not shown until the object starts again.
 */
using UnityEngine;
using Torvalio.Localization;
using UnityEngine.UI;

public class UIPlayerLevel : MonoBehaviour
{
    [SerializeField] Text textLevel;
    [SerializeField] TranslatableStringSelector stringLevelPlayer;

    private void Start()
    {
        textLevel.text = GameDataManager.LevelPlayer.ToString();
    }
}
