/*
 * A homing projectile that jumps between targets. Each arrival applies the action, adds the target
 * to an ignore list and increments a counter. The projectile then homes on the first newly found
 * target not yet ignored. It destroys itself after countTargets hits or when no fresh target
 * remains. For example, with countTargets 3 it strikes three distinct targets, then is destroyed
 * on the third arrival.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProjectileHomingChain: ProjectileHoming
{
    [SerializeField] private SearchTargets.SearchBase strategySearchTargets;
    [SerializeField] private int countTargets = 3;
    private int currentCountTargets;
    private List<GameObject> listIgnore = new List<GameObject>();

    protected override bool TryExecuteActionOverTarget()
    {
        ExcuteAction();
        isActionWasExecuted = true;

        listIgnore.Add(target); //Ставим цель в список игноров
        currentCountTargets++;

        // With countTargets 3, the counter values after hits are 1, 2, 3, and destruction happens
        // when it reaches 3.
        if (currentCountTargets >= countTargets)
        {
            Destroy(gameObject);
            return true;
        }
        else
        {
            SwitchToNextTarget();
            return true;
        }
    }

    private void SwitchToNextTarget()
    {
        var targets = strategySearchTargets.Find();

        // Выбираем все кто еще не ставлен в игнор
        targets = targets.Where(a => !listIgnore.Contains(a.target)).ToArray();

        if (targets.Length > 0)
        {
            target = targets[0].target;

            // Uses this class's own arrival callback, so later legs continue the chain instead of
            // the single-hit logic.
            moveBehaviour.Setup(target.transform, OnCompleteMoveToTarget);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnCompleteMoveToTarget()
    {
        TryExecuteActionOverTarget();
    }
}
