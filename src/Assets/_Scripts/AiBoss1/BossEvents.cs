/*
 * When any object in the boss registry group is unregistered, disables the AiGameDesign singleton
 * component.
 */
using Torvalio.RegistrGameObjects;
using UnityEngine;

public class BossEvents : MonoBehaviour
{




    private void Start()
    {

        RegistrGameObjectsGroup bosses = ObjectsOfScene.GetRegustrGroupByType(TypeGameContent.Boss);
        bosses.OnUnRegistredObj += OnDestroyBoss;
    }

    void OnDestroyBoss(ObjectInfo destroyedObj)
    {
        AiGameDesign.singleTone.enabled=false;
    }
}
