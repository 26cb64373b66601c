/*
 * Remote-action gnome that only looks for targets while searchReceivedItems finds at least one
 * object. Otherwise FindTargets returns null, which leaves the gnome without a target.
 */
using UnityEngine;
using SearchTargets;

public class GnomeMageItems : GnomeRemoteAction
{
    #region Inspector fields
    [SerializeField]
    SearchBase searchReceivedItems;
    #endregion
    #region Variables
    #endregion
    #region Properties
    #endregion
    #region Events
    #endregion
    #region Variables
    #endregion
    #region Multiton
    #endregion
    #region Unity API
    #endregion
    #region Methods 
    #region Extends
    protected override GameObject[] FindTargets()
    {
        var gameObjectTargets = searchReceivedItems.Find();

        // The items found only gate the search; the targets themselves come from the base search.
        if (gameObjectTargets != null && gameObjectTargets.Length > 0)
            return base.FindTargets();
        else
            return null;
    }
    #endregion
    #endregion
}
