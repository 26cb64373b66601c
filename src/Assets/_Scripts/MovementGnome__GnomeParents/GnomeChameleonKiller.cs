/*
 * Gives each killer gnome a random look before the base behaviour starts. It spawns a random skin
 * mesh under the gnome and a random weapon mesh in the weapon slot, then drives the skin with the
 * shared animator controller through AnimatorsController.
 */
using UnityEngine;
using Torvalio.AnimatorsController;
using System;

public class GnomeChameleonKiller : GnomeHumanoidToTarget
{
    [SerializeField]
    AnimatorsController anim;
    [SerializeField]
    Transform slotForWeapon;
    [SerializeField]
    TypeBehaviourGnomes[] availableSkins=new TypeBehaviourGnomes[1];
    [SerializeField]
    RuntimeAnimatorController characterAnimatorController;
    [SerializeField]
    TypeWeaponInHand[] availableWepons =new TypeWeaponInHand[] { TypeWeaponInHand.Hammer, TypeWeaponInHand.Broom };
    TypeBehaviourGnomes randomSkinGnome
    {
        get
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can
            // come out; until set in the Inspector, the array holds one entry with the enum's zero
            // value.
            return availableSkins[UnityEngine.Random.Range(0, availableSkins.Length)];
        }
    }

    TypeWeaponInHand randomWeaponInHand
    {
        get
        {
            return availableWepons[UnityEngine.Random.Range(0, availableWepons.Length)];
        }
    }
    protected override void Start()
    {
        ChangeSkin();
        base.Start();
    }
    GameObject MakeMesh<T>(T typeMesh,Transform parent)
    {
        GameObject objMesh =BuilderFromResources.MakeMeshByType(typeMesh, transform.position, transform.rotation);
        // Reparenting and then zeroing the local position and rotation seats the mesh exactly on
        // its parent, whatever pose it was spawned with.
        objMesh.transform.parent = parent;
        objMesh.transform.localPosition = Vector3.zero;
        objMesh.transform.localRotation = Quaternion.identity;
        return objMesh;
    }
    void ChangeSkin()
    {
       GameObject objGnome= MakeMesh(randomSkinGnome, transform);
        // The skin prefab must carry an Animator; its controller is replaced so that every skin
        // uses the same controller.
        Animator animator=  objGnome.GetComponent<Animator>();
        animator.runtimeAnimatorController = characterAnimatorController;
        anim.AddAnimators(animator);
        GameObject weapon = MakeMesh(randomWeaponInHand, slotForWeapon);
    }
}
