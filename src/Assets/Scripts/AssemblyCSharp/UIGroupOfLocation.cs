/*
 * Holds inspector references to the buttons, images and texts of one location entry, with no logic
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Torvalio.Localization;

public class UIGroupOfLocation : MonoBehaviour
{

    public Button buttonSelect;
    public Button buttonBuy;
    public Image imageButtonBuy;
    public Image imageLock;
    public  Image imageLocation;

    public Text textCost;
    public Text textInfoLevelMax;

    public GameObject rootInfoLevelMax;


}
