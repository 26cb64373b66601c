/*
 * On each Fixed_Update, the number of targets returned by the configured SearchBase becomes the
 * detector's contained-object count.
 */
using UnityEngine;

using SearchTargets;

public class ContainsDetectorByStrategy : ContainsDetector
{
    [SerializeField]
    SearchBase searchSourcesDanger;
    protected override void Fixed_Update()
    {
        base.Fixed_Update();
       TargetInfo[] enemys = searchSourcesDanger.Find();
        CountContainsObjects = enemys.Length;
    }
}
