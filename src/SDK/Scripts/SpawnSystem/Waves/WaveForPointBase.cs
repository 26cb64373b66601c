/*
 * Wave that spawns a sequence of enemies from one place. After the base bookkeeping it waits
 * DeleyStart, then for each element sets indexCurrentElement, spawns that element's enemy type
 * through BuilderFromResources and waits the element's delay, and ends with DeleyEnd. Subclasses
 * supply the count, type, delay and position for each element.
 */
using UnityEngine;
using System.Collections;

public abstract class WaveForPointBase : WaveBase {
    [SerializeField]
    public float deleyStart = 1;
    [SerializeField]
    public float deleyEnd = 1;
    protected int indexCurrentElement;
    protected const string nameImageGizmo = "portal_Gizmo.psd";

    public override float DeleyEnd {
        get {
            return deleyEnd;
        }
        set {
            base.DeleyEnd = value;
        }
    }

    public override float DeleyStart {
        get {
            return deleyStart;
        }
        set {
            base.DeleyStart = value;
        }
    }

    /// <summary>
    /// 0 by default, so the loop is skipped and only the two delays run.
    /// </summary>
    protected virtual int countElements {
        get {
            return 0;
        }
    }

    protected virtual TypeBehaviourGnomes currentTypeEnemy {
        get;
        set;
    }

    protected virtual float currentTimeLateDeley {
        get;
        set;
    }

    /// <summary>
    /// Read at spawn time after indexCurrentElement is set, so subclasses can vary it per element.
    /// </summary>
    protected virtual Vector3 positionSpawn {
        get {
            return transform.position;
        }
    }

    protected virtual Quaternion rotationSpawn {
        get {
            return Quaternion.identity;
        }
    } 

    public override IEnumerator WaveProgramm() {
        yield return StartCoroutine(base.WaveProgramm());
        yield return new MyYield(DeleyStart, TypeTime.GameTime);

        for (int i = 0; i < countElements; i++) {
            indexCurrentElement = i;
            CreateNewMonster(currentTypeEnemy);
            yield return new MyYield(currentTimeLateDeley, TypeTime.GameTime);
        }
        yield return new MyYield(DeleyEnd, TypeTime.GameTime);
    }

    protected void CreateNewMonster(TypeBehaviourGnomes type) {
        BuilderFromResources.MakePrefabByType(type, this.positionSpawn, this.rotationSpawn);
    }

    /// <summary>
    /// Unity looks up the icon name in the project's Gizmos folder.
    /// </summary>
    protected virtual void OnDrawGizmos() {
        Gizmos.DrawIcon(positionSpawn, nameImageGizmo, false);
    }
}
