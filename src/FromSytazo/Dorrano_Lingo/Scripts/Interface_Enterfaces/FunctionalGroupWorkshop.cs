/*
 * Group that creates no object, so it has nothing to show when enabled.
 */
using UnityEngine;

public class FunctionalGroupWorkshop : FunctionalGroup
{
    protected override GameObject MakeFunctionalInstance()
    {
        return null;
    }
}
