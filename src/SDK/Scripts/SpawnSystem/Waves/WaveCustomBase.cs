/*
 * Spawns a list of ElementSpawn entries in order, each followed by its own delay; subclasses
 * supply the list, which the members here read and which therefore must not be null.
 */
using System.Linq;
using UnityEngine;

public abstract class WaveCustomBase: WaveForPointBase {
    protected virtual ElementSpawn[] Elements {
        get {
            return null;
        }
    }

    /// <summary>
    /// E.g. delays of 1, 2 and 3 give 6 s.
    /// </summary>
    protected override float TimeProgrammSpawn {
        get {
            return Elements.Sum(a => a.deleyLate);
        }
        set {
            base.TimeProgrammSpawn = value;
        }
    }

    protected override int countElements {
        get {
            return Elements.Length;
        }
    }

    /// <summary>
    /// Valid while the base loop has set indexCurrentElement to the entry being spawned.
    /// </summary>
    protected override float currentTimeLateDeley {
        get {
            return Elements[indexCurrentElement].deleyLate;
        }
    }

    protected override TypeBehaviourGnomes currentTypeEnemy {
        get {
            return Elements[indexCurrentElement].enemy;
        }
    }
}
