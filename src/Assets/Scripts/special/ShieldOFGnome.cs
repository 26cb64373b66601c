/*
 * Shield behaviour that ends when the gnome is dragged or thrown. Disabling it stops the
 * animation, turns off disabledComponents and turns on enabledComponents. A fly impact then starts
 * or boosts EnemyFlyState, and when that flight ends a pooled effect is spawned and the object is
 * destroyed.
 */
using System;
using UnityEngine;

public class ShieldOFGnome : MonoBehaviour, IReceivedImpactFly, IExtensibleBehaviour
{
    [SerializeField]
    private Behaviour[] enabledComponents;
    [SerializeField]
    private Behaviour[] disabledComponents;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private TypeParticleSystem fxAfterDestroy;

    [SerializeField]
    private EnemyFlyState flyState;

    Action callBackExcuteExitState;
    public event Action OnExit;
    public event Action OnEnter;
    public event Action OnCriticalChanges;

    private void OnDisable() 
    {
        StopAnim();
        for (int i = 0; i < disabledComponents.Length; i++)
            disabledComponents[i].enabled = false;
        for (int i = 0; i < enabledComponents.Length; i++)
            enabledComponents[i].enabled = true;
    }
    
    public void ApplyFly(Vector3 vectorForce,Action ExcuteExitState)
    {
        this.enabled = false;
        InvokeCriticalChanges();
        // A second impact during flight resets velocity and pushes again instead of restarting the
        // state.
        if(flyState.enabled) flyState.UpgradeState(vectorForce);
        else
        {
            this.enabled = false;
            // Init comes before enabling because EnemyFlyState.OnEnable applies the stored force.
            flyState.Init(vectorForce,OnExitFlyState);
            flyState.enabled = true;

        }
        
    }
    
    private void OnExitFlyState()
    {
        BuilderFXAsPool.MakeByType(fxAfterDestroy,transform.position,transform.rotation);
        Destroy(gameObject);
    }
    public virtual void ApplyToDragable()
    {
        this.enabled = false;
        InvokeCriticalChanges();
    }

    private void InvokeCriticalChanges()
    {
        if (OnCriticalChanges != null) OnCriticalChanges();
    }

    private void StopAnim()
    {
        anim.SetTrigger("0");
    }
}
