/*
 * Timed speed effect that sends a speed multiplier to every IreceivedImpactChangeSpeed in the
 * target's children. The multiplier is either constant, or eases from the coefficient back to 1 as
 * the timer runs, sent on each Update. Exit and Cancel send 1. If enabled, the target's materials
 * are tinted on Enter and set back to the color saved then. Upgrade takes over an incoming
 * effect's coefficient and duration when its multiplier is at least as strong.
 */
using Torvalio;
using UnityEngine;

    namespace Impacts
    {
        [System.Serializable]
        public class EffectChangeSpeed : ImpactSomeTimes
        {
            private const string nameColorProperty = "_Color";
            private bool changeColorTarget = false;
            private Color normalColorTarget;
            private Renderer[] renderers;
            private IreceivedImpactChangeSpeed[] targetsInterface;
            private bool smoothingChangeSpeed = false;
            /// <summary>
            /// Values above 1 speed the target up; 1 or below counts as a slowdown.
            /// </summary>
            private float coeffModSpeed;
            
            private Color colorMod = Color.blue;

            public EffectChangeSpeed(bool smoothing, float _coeffModSpeed, float _timeSlow, GameObject _target, bool _changeColorTarget) : base(_target, _timeSlow)
            {
                changeColorTarget = _changeColorTarget;
                smoothingChangeSpeed = smoothing;
                coeffModSpeed = _coeffModSpeed;
                targetsInterface = ExtensionGameObject.GetInterfacesInChildren<IreceivedImpactChangeSpeed>(_target);
                if (targetsInterface == null)
                {
                    Debug.LogWarning($"у цели({_target.name})нет реализации интерфейса, необходимо добавить компонент с реализацией интерфейса - IreceivedImpactChangeSpeed");
                }
            }

            public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectChangeParamerts;
            public override NamesMetodImpactToEnemy nameTargetMetod
            {
                get
                {
                    if (coeffModSpeed > 1)
                        return NamesMetodImpactToEnemy.ApplySpeedUp;
                    else
                        return NamesMetodImpactToEnemy.ApplySpeedDown;
                }
            }

            private float currentModSpeed
            {
                get
                {
                    // Example: coefficient 0.5 with smoothing at progress 0.4 gives Lerp(0.5, 1,
                    // 0.4) = 0.7.
                    return (smoothingChangeSpeed) ? Mathf.Lerp(this.coeffModSpeed, 1, progress) : this.coeffModSpeed;
                }
            }
            /// <summary>
            /// Guards against dividing by a zero duration.
            /// </summary>
            private float progress => TimeFull == 0 ? 0 : timeElapsed / TimeFull;

            public override void Enter()
            {
                SendMessegeToTarget(currentModSpeed);
                ApplyColorModToTarget();
            }
            public override void Update()
            {
                base.Update();
                // Without smoothing, the multiplier is constant and is sent only on Enter and
                // Upgrade.
                if (smoothingChangeSpeed)
                {
                    SendMessegeToTarget(currentModSpeed);
                }
            }
            protected override void Exit()
            {
                base.Exit();
                SendMessegeToTarget(1);
                RevertDefautColorForTarget();
            }
            public override void Upgrade(ImpactBase additionalEffect)
            {
                var impact = additionalEffect as EffectChangeSpeed;
                // For slowdowns a lower multiplier is stronger, and for speed-ups a higher one.
                // Current values are compared, so a smoothed effect that has decayed is easier to
                // replace. Example: an old 0.5 at progress 0.5 is 0.75, a fresh 0.6 is lower, so
                // the new one is taken. Equal values also restart the timer.
                bool isStrongerModSpeedGood = (nameTargetMetod == NamesMetodImpactToEnemy.ApplySpeedDown) ? impact.currentModSpeed <= this.currentModSpeed : impact.currentModSpeed >= this.currentModSpeed;
                if (isStrongerModSpeedGood)
                {
                    timeElapsed = 0;
                    this.coeffModSpeed = impact.coeffModSpeed;
                    // This assignment writes the stored duration through the property setter.
                    this.TimeFull = impact.TimeFull;
                    SendMessegeToTarget(currentModSpeed);
                }
            }

            private void SendMessegeToTarget(float mod)
            {
                foreach (var target in targetsInterface)
                {
                    target.ApplyChangeSpeed(mod);
                }
            }
            public override void Cancel()
            {
                SendMessegeToTarget(1);
                RevertDefautColorForTarget();
            }

            public override void OnDestroyTarget()
            {
                base.OnDestroyTarget();
                // Restores the saved color on every material and ignores any per-material failure,
                // then runs the normal revert as well.
                if (!changeColorTarget || renderers == null)
                    return;

                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] == null)
                        continue;
                    for (int y = 0; y < renderers[i].materials.Length; y++)
                    {
                        try
                        {
                            renderers[i].materials[y].SetColor(nameColorProperty, normalColorTarget);
                        }
                        catch { }
                    }
                }
                RevertDefautColorForTarget();
            }

            private void ApplyColorModToTarget()
            {
                if (!changeColorTarget)
                    return;

                // Renderers are found in the target's children at Enter time and kept for
                // reverting.
                renderers = target.GetComponentsInChildren<Renderer>();
                if (renderers == null)
                    return;

                try
                {
                    // Only the first renderer's first material color is saved, and revert sets
                    // that single color on all materials. If this read throws, for example on an
                    // empty renderer array, white is stored and no tint is applied.
                    normalColorTarget = renderers[0].material.GetColor(nameColorProperty);
                }
                catch
                {
                    normalColorTarget = Color.white;
                    return;
                }

                for (int i = 0; i < renderers.Length; i++)
                {
                    for (int y = 0; y < renderers[i].materials.Length; y++)
                    {
                        // Halfway between white and blue, which is (0.5, 0.5, 1, 1).
                        var tempColor = Color.Lerp(Color.white, colorMod, 0.5f);
                        renderers[i].materials[y].SetColor(nameColorProperty, tempColor);
                    }
                }
            }

            private void RevertDefautColorForTarget()
            {
                if (!changeColorTarget || renderers == null)
                    return;

                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] == null)
                        continue;
                    for (int y = 0; y < renderers[i].materials.Length; y++)
                    {
                        renderers[i].materials[y].SetColor(nameColorProperty, normalColorTarget);
                    }
                }
            }
        }
    }
