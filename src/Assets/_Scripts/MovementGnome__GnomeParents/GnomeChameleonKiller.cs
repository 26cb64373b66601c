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
            int rndmindex = UnityEngine.Random.Range(0, availableSkins.Length);
            return availableSkins[rndmindex];
        }
    }

    TypeWeaponInHand randomWeaponInHand
    {
        get
        {
            int rndmindex = UnityEngine.Random.Range(0, availableWepons.Length);
            return availableWepons[rndmindex];
        }
    }
    protected override void Start()
    {
        ChangeSkin();
        base.Start();
    }
    GameObject MakeMesh<T>(T typeMesh,Transform parent)
    {
        var a =   typeMesh;
        GameObject objMesh =BuilderFromResources.MakeMeshByType(a, transform.position, transform.rotation);
        objMesh.transform.parent = parent;
        objMesh.transform.localPosition = Vector3.zero;
        objMesh.transform.localRotation = Quaternion.identity;
        return objMesh;
    }
    void ChangeSkin()
    {
       GameObject objGnome= MakeMesh(randomSkinGnome, transform);
        Animator animator=  objGnome.GetComponent<Animator>();
        animator.runtimeAnimatorController = characterAnimatorController;
        anim.AddAnimators(animator);
        GameObject weapon = MakeMesh(randomWeaponInHand, slotForWeapon);
    }
}
