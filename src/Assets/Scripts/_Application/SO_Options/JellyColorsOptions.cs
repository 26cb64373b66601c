/*
 * Designer-edited ScriptableObject holding jelly and factory colour lists plus flags enabling
 * basic and middle mixed colours.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "JellyColorsOptions", menuName = "SettingFiles/JellyColors")]
public class JellyColorsOptions : ScriptableObject {
    [Header("Производство конфет из желе")]
    public JellyColor[] availableColorsJelly;

    public JellyColor[] availableColorsFactory;

    public bool availableBasicMixColors;

    public bool availableMiddleMixColors;



}
