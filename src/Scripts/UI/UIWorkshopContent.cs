/*
 * Holds the 3D button that activates a workshop item.
 */
using UnityEngine;

public class UIWorkshopContent : MonoBehaviour
{
    public UIButton3D buttonActivate;
}
