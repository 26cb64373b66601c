/*
 * A tap weapon: each click-down outside pause spawns an effect at the hit point and applies the
 * impact to the clicked collider's object. It also records the game time of the tap. A static
 * query counts recent taps through the last instance to run Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TapWeapon : ClickRayCast
{
    [SerializeField] private ActionToTargetsBase sourceImpact;
    [SerializeField] private TypeParticleSystem fxAfterTap = TypeParticleSystem.ShokWaveAtStun;

    /// <summary>
    /// Static handle used by GetCountTapByPeriod; each Awake overwrites it, so the last instance
    /// wins.
    /// </summary>
    private static TapWeapon i;
    private List<float> timesClick = new List<float >();

    protected override void Awake()
    {
        base.Awake();
        i = this;

        if (sourceImpact == null)
        {
            // Falls back to an impact component on the same object when none is assigned.
            sourceImpact = this.GetComponent<ActionToTargetsBase>();
        }
    }

    protected override void OnClickAsButton(RaycastHit hit)
    {
        base.OnClickAsButton(hit);
    }

    protected override void OnClickDown(RaycastHit hit)
    {
        base.OnClickDown(hit);

        if (!PauseManager.IsPaused)
            ApplyImpact(hit);
    }

    private void ApplyImpact(RaycastHit hit)
    {
        var afterTapFx = BuilderFXAsPool.MakeByType(fxAfterTap, hit.point, Quaternion.identity);
        sourceImpact.ApplyImpactToTargets(new TargetInfo(hit.collider.gameObject, 1));
        timesClick.Add(PauseManager.TimeOfGame);
    }

    public static int GetCountTapByPeriod(float time)
    {
      // Counts taps strictly newer than now minus time. With taps at 1, 4 and 9, now 10 and time
      // 5, only 9 is counted, giving 1.
      var filtered =  i.timesClick.Where(a => a > PauseManager.TimeOfGame - time).ToArray();

        return filtered.Length;
    }
}
