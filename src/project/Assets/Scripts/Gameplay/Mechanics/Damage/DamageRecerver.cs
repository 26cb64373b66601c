/*
 * Tracks hit points. ApplyChangeHp raises a hit or heal event by the sign of the change, then
 * changes CurrentHP, whose setter calls TryDeath only when health crosses from positive to zero or
 * below. TryDeath is virtual so that subclasses can intercept death; the default ApplyDeath raises
 * OnExit and OnDeath and may destroy the object.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// описывает модель урона и исцеления
/// </summary>

public class DamageRecerver : MonoBehaviour, IProgress,IExtensibleBehaviour
{

    public event System.Action OnExit;
    public event System.Action OnEnter;
    public event System.Action OnCriticalChanges;
    [SerializeField]
    private UnityEvent OnGetHeal;
    public UnityEvent OnGetHit;
    [SerializeField]
    private UnityEvent OnDeath;
    [SerializeField]
    private bool destroyAfterDeath;
    [SerializeField]
    protected int HP = 10;
    /// <summary>
    /// Reset to HP in Awake.
    /// </summary>
    private float currentHP = 10;   

    protected float CurrentHP
    {
        get
        {
            return currentHP;
        }
        set
        {
            
            if (currentHP !=value)
            {   
                // A crossing to zero or below stores the raw value unclamped and calls TryDeath.
                // Further damage while already at or below zero never triggers death again.
                if (currentHP > 0 && value <= 0)
                {
                    currentHP = value;
                    TryDeath();
                }
                else
                {
                    currentHP = value;
                    // Other changes are clamped to between -100 and HP; for example, HP 10,
                    // current 9 and a heal of +5 give 10.
                    currentHP = Mathf.Clamp(currentHP, -100, HP);
                }                   
            }
        }
    }
    public float coeffHp
    {
        get
        {
            // Fraction of max health, for example 4 of 10 gives 0.4; it can be negative after
            // death.
            return currentHP / HP;
        }
    }       

    private void Awake()
    {
        currentHP = HP;
    }

    public void ApplyChangeHp(float value)
    {
        if (value<0)
        {
            // The events fire before health changes, so listeners see the old value; a change of
            // zero fires neither.
            OnGetHit.Invoke();
        }
        else if (value>0)
        {
            OnGetHeal.Invoke();
        }        

        CurrentHP += value;
    }
    protected virtual void TryDeath()
    {
        ApplyDeath();
    }
    protected void ApplyDeath()
    {
        if (OnExit != null)
            OnExit();

        OnDeath.Invoke();
        if (destroyAfterDeath)
            Destroy(gameObject);
    }

    #region PropertyProgress
    public float Progress
    {
        get
        {
            return coeffHp;
        }
        // Writes are ignored; health changes only through ApplyChangeHp, and OnProgressMax always
        // reads null.
        set
        {
        }
    }

    public System.Action OnProgressMax
    {
        get
        {
            return null;
        }
        set
        {
        }
    }
    #endregion

}
