/*
 * Base for end-of-battle dialogs. Awake stores the static instance, and Start refreshes the UI
 * before recording the level result through the subclass's AddResultCompletedLevel; Show and
 * UpdateUI do nothing by default.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIBattleComplete : UIWindowDialog
{
    public static UIBattleComplete i;
    

    protected override void Awake()
    {
        base.Awake();
        i = this;
    }

    protected override void Start()
    {
        base.Start();
        this.UpdateUI();
        this.AddResultCompletedLevel();
    }

    public virtual void Show()
    {
        
    }

    protected virtual void UpdateUI()
    {
    }

    protected abstract void AddResultCompletedLevel();
}
