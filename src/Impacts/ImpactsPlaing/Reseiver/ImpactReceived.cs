/*
 * A component that decides whether each impact aimed at an object takes effect and then runs it. A
 * request first goes to a shield receiver if one is set. Otherwise it is checked against
 * per-effect ignore flags copied in Awake, then against the blanket good and bad ignore flags.
 * Damage or heal is then scaled by the resistance for its damage type. Actions run at once.
 * Parameter effects go into a list with one entry per identifier, where a repeat upgrades the
 * entry. At most one exclusive effect state runs at a time; a new state upgrades it, converts it
 * or is refused. Update and OnDestroy pass on to every active effect, and the remove methods
 * cancel effects by class.
 */
using System;
using Torvalio;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Received/Overal")]
    public class ImpactReceived : ImpactReceivedBase
    {
        [Header("Невосприимчивость по типу воздействия")]
        [Header("Отрицательные воздействия"), Tooltip("Игнорирует любое отрицательное воздействие")]
        public bool ignoreBadImpacts;
        [Tooltip("Игнорирует любой урон"), SerializeField]
        private bool ignoreDamage;
        [Tooltip("Игнорирует замедление скорости передвижение и повората"), SerializeField]
        private bool ignoreSpeedDown;
        [Tooltip("Игнорирует оглушение"), SerializeField]
        private bool ignoreStun;
        [Tooltip("Игнорирует превращение в карамельную статую"), SerializeField]
        private bool ignoreFreez;
        [Tooltip("Игнорирует применение молнии"), SerializeField]
        private bool ignoreShock;
        [Tooltip("Игнорирует наложиние эффекта полет - гнома невозможно кинуть"), SerializeField]
        private bool ignoreConvertToRagdoll;
        [Tooltip("Игнорирует попытки игрока перетащить гнома пальцем/мышью"), SerializeField]
        private bool ignoreDragable;
        [Tooltip("Игнорирует наложиние эффекта страха"), SerializeField]
        private bool ignoreFear;
        [Tooltip("Игнорирует воздействие ветра - притяжение/отталкивание"), SerializeField]
        private bool ignoreFanReplace;
        [Tooltip("Игнорирует эффект - превращение в безобидную зверушку"), SerializeField]
        private bool ignoreConvertToPig;
        [Tooltip("Игнорирует наложиние щита который отражает все положительные эффекты"), SerializeField]
        private bool ignoreShieldOfGoodImpacts;
        [Tooltip("Игнорирует снятие всех отрицательных эффектов"), SerializeField]
        private bool ignoreRemoveBadEffects;
        [Tooltip("Игнорирует превращение в другой контент"), SerializeField]
        private bool ignoreConvertToAnotherContent;
        [Tooltip("Игнорирует эффект удержания"), SerializeField]
        private bool ignoreRetention;
        [Tooltip("Игнорирует мгновенное уничтожение"), SerializeField]
        private bool ignoreDestroy;
        [Tooltip("Игнорирует порчу"), SerializeField]
        private bool ignoreInjury;

        [Header("Положительные воздействия"), Tooltip("Игнорирует любое положительное воздействие")]
        public bool ignoreGoodImpacts;
        [Tooltip("Игнорирует ускорение скорости передвижения и поворота"), SerializeField]
        private bool ignoreSpeedUp;
        [Tooltip("Игнорирует лечение"), SerializeField]
        private bool ignoreHeal;
        [Tooltip("Игнорирует наложиние щита который отражает все отрицательные эффекты"), SerializeField]
        private bool ignoreShieldOfBadImpacts;
        [Tooltip("Игнорирует снятие всех положительных эффектов"), SerializeField]
        private bool ignoreRemoveGoodEffects;

        /// <summary>
        /// Identifier to ignore flag, rebuilt in Awake. An identifier missing here is logged as
        /// unknown but is still applied.
        /// </summary>
        private Dictionary<NamesMetodImpactToEnemy, bool> dictIgnores = new Dictionary<NamesMetodImpactToEnemy, bool>();
        /// <summary>
        /// The key is the identifier of the active state, and the value lists the new state
        /// identifiers allowed to replace it. A stun can give way to a freeze, but an active freeze
        /// only gives way to an electro shock, so a stun during a freeze is refused.
        /// </summary>
        private Dictionary<NamesMetodImpactToEnemy, NamesMetodImpactToEnemy[]> dictConvertable = new Dictionary<NamesMetodImpactToEnemy, NamesMetodImpactToEnemy[]>()
        {
            {NamesMetodImpactToEnemy.ApplyStun,
                new NamesMetodImpactToEnemy[] { NamesMetodImpactToEnemy.ApplyElectroShock,NamesMetodImpactToEnemy.ApplyFreez,NamesMetodImpactToEnemy.ApplyFly,NamesMetodImpactToEnemy.ApplyToDragable } },
            {NamesMetodImpactToEnemy.ApplyElectroShock,
                new NamesMetodImpactToEnemy[] { NamesMetodImpactToEnemy.ApplyFreez,NamesMetodImpactToEnemy.ApplyToDragable}  },
            {NamesMetodImpactToEnemy.ApplyFreez,
                new NamesMetodImpactToEnemy[]{NamesMetodImpactToEnemy.ApplyElectroShock} },
            {NamesMetodImpactToEnemy.ApplyFear,
                new NamesMetodImpactToEnemy[] { NamesMetodImpactToEnemy.ApplyElectroShock ,NamesMetodImpactToEnemy.ApplyFreez,NamesMetodImpactToEnemy.ApplyStun, NamesMetodImpactToEnemy.ApplyFly, NamesMetodImpactToEnemy.ApplyFear,NamesMetodImpactToEnemy.ApplyToDragable } },
            {NamesMetodImpactToEnemy.ApplyToDragable,
                new NamesMetodImpactToEnemy[]{NamesMetodImpactToEnemy.ApplyFly} }
        };

        /// <summary>
        /// Fractions of incoming hit-point change that are absorbed. 0.25 turns -20 into -15, 1
        /// cancels the change entirely, and values above 1 flip its sign.
        /// </summary>
        [Header("Сопротивляемости (1 = 100%)")]
        [SerializeField]
        private float resistanceElectroDamage;
        [SerializeField]
        private float resistanceStunDamage;
        [SerializeField]
        private float resistanceHitDamage;
        [SerializeField]
        private float resistanceFireDamage;
        /// <summary>
        /// Damage type to resistance, built in Awake. TypeDamage.none maps to 0, so untyped changes
        /// pass unscaled.
        /// </summary>
        Dictionary<TypeDamage, float> dictionaryResistance = new Dictionary<TypeDamage, float>();

        [Tooltip("До тех пор пока ссылка данный обьект существует воздействия будут передаватся ему"), SerializeField]
        private ImpactReceivedBase shield;

        /// <summary>
        /// The single exclusive effect. ResetCurrentEffectState clears it when the effect reports
        /// completion.
        /// </summary>
        protected EffectStateAbstract currentEffectState;
        /// <summary>
        /// Holds at most one entry per identifier, because TryApplyImpact upgrades an existing
        /// entry instead of adding a second. Each entry removes itself through OnCompleteWork.
        /// </summary>
        private List<ImpactSomeTimes> currentEffectsChangeParametrs = new List<ImpactSomeTimes>();

        /// <summary>
        /// Used by ignoreBadImpacts and RemoveBadEffects. It includes ApplyImmunityGoodEffects, so
        /// that immunity counts as bad and is stripped together with other bad effects.
        /// </summary>
        static NamesMetodImpactToEnemy[] badImpacts = new NamesMetodImpactToEnemy[]
        {
            NamesMetodImpactToEnemy.ApplyDamage,
            NamesMetodImpactToEnemy.ApplyElectroShock,
            NamesMetodImpactToEnemy.ApplyFear,
            NamesMetodImpactToEnemy.ApplyFreez,
            NamesMetodImpactToEnemy.ApplyStun,
            NamesMetodImpactToEnemy.ApplyToDragable,
            NamesMetodImpactToEnemy.Injury,
            NamesMetodImpactToEnemy.Destroy,
            NamesMetodImpactToEnemy.ApplyReplaceFromFan,
            NamesMetodImpactToEnemy.ApplyFly,
            NamesMetodImpactToEnemy.ApplySpeedDown,
            NamesMetodImpactToEnemy.ApplyConvertToPig,
            NamesMetodImpactToEnemy.ApplyRetention,
            NamesMetodImpactToEnemy.ApplyImmunityGoodEffects
        };

        /// <summary>
        /// Used by ignoreGoodImpacts and RemoveGoodEffects.
        /// </summary>
        static NamesMetodImpactToEnemy[] goodImpacts = new NamesMetodImpactToEnemy[]
            {
           NamesMetodImpactToEnemy.ApplySpeedUp,
            NamesMetodImpactToEnemy.ApplyHeal,
            NamesMetodImpactToEnemy.CancelFear,
            NamesMetodImpactToEnemy.ApplyRemoveBadEffects,
            NamesMetodImpactToEnemy.ApplyImmunityBadEffects
            };

        /// <summary>
        /// Builds both lookup tables from the serialized fields. Any new identifier or damage type
        /// must be added here, or it becomes an unknown impact or a missing resistance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            dictIgnores = new Dictionary<NamesMetodImpactToEnemy, bool>();
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyDamage, ignoreDamage);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyHeal, ignoreHeal);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplySpeedDown, ignoreSpeedDown);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplySpeedUp, ignoreSpeedUp);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyStun, ignoreStun);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyFreez, ignoreFreez);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyElectroShock, ignoreShock);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyFly, ignoreConvertToRagdoll);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyFear, ignoreFear);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyReplaceFromFan, ignoreFanReplace);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyToDragable, ignoreDragable);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyConvertToPig, ignoreConvertToPig);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyImmunityBadEffects, ignoreShieldOfBadImpacts);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyImmunityGoodEffects, ignoreShieldOfGoodImpacts);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyRemoveBadEffects, ignoreRemoveBadEffects);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyRemoveGoodEffects, ignoreRemoveGoodEffects);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyConvertToAnotherContent, ignoreConvertToAnotherContent);
            dictIgnores.Add(NamesMetodImpactToEnemy.ApplyRetention, ignoreRetention);
            dictIgnores.Add(NamesMetodImpactToEnemy.Destroy, ignoreDestroy);
            dictIgnores.Add(NamesMetodImpactToEnemy.Injury, ignoreInjury);


            dictionaryResistance = new Dictionary<TypeDamage, float>();
            dictionaryResistance.Add(TypeDamage.electro, resistanceElectroDamage);
            dictionaryResistance.Add(TypeDamage.stun, resistanceStunDamage);
            dictionaryResistance.Add(TypeDamage.colliderHit, resistanceHitDamage);
            dictionaryResistance.Add(TypeDamage.fire, resistanceFireDamage);
            dictionaryResistance.Add(TypeDamage.none, 0);

            // The logged message states that leaving the drag state happens only through flight,
            // so dragging without flight is flagged here.
            if (ignoreDragable == false && ignoreConvertToRagdoll == true)
            {
                Debug.LogWarning("перетаскивание разрешено а полет нет, так как выход из состояния перетаскивания производится только через полет, пернонаж навсегда застрянет в состоянии перетаскивания -" + transform.root.name);
            }

            // Compares entry count with the number of enum names, so it catches only TypeDamage
            // members that have no resistance entry.
            if (dictionaryResistance.Count < Enum.GetNames(typeof(TypeDamage)).Length)
            {
                Debug.LogWarning("Не все типы урона занесены в словарь типов урона ");
            }

        }
        /// <summary>
        /// Advances the exclusive state first and then each parameter effect, once per frame.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (currentEffectState != null)
            {
                currentEffectState.Update();
            }
            // Runs from the end of the list so that an entry removing itself through
            // OnCompleteWork during its Update does not shift the entries still to be visited.
            for (int i = currentEffectsChangeParametrs.Count - 1; i >= 0; i--)
            {
                currentEffectsChangeParametrs[i].Update();
            }
        }
        /// <summary>
        /// Tells every active effect that its target is going away so each can react before the
        /// object is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (currentEffectState != null)
            {
                currentEffectState.OnDestroyTarget();
            }

            for (int i = 0; i < currentEffectsChangeParametrs.Count; i++)
            {
                currentEffectsChangeParametrs[i].OnDestroyTarget();
            }

        }

        /// <summary>
        /// Cancels the current state if it is bad, cancels each bad parameter effect, and then
        /// drops them from the list. Cancel runs before removal so every effect gets to undo
        /// itself.
        /// </summary>
        public void RemoveBadEffects()
        {
            if (currentEffectState != null)
            {
                if (badImpacts.Contains(currentEffectState.nameTargetMetod))
                {
                    currentEffectState.Cancel();
                    currentEffectState = null;
                }
            }
            for (int i = 0; i < currentEffectsChangeParametrs.Count; i++)
            {
                if (badImpacts.Contains(currentEffectsChangeParametrs[i].nameTargetMetod))
                {
                    currentEffectsChangeParametrs[i].Cancel();
                }
            }

            currentEffectsChangeParametrs.RemoveAll(a => badImpacts.Contains(a.nameTargetMetod));

        }

        /// <summary>
        /// Mirror of RemoveBadEffects for the goodImpacts list.
        /// </summary>
        public void RemoveGoodEffects()
        {
            if (currentEffectState != null)
            {
                if (goodImpacts.Contains(currentEffectState.nameTargetMetod))
                {
                    currentEffectState.Cancel();
                    currentEffectState = null;
                }
            }

            for (int i = 0; i < currentEffectsChangeParametrs.Count; i++)
            {
                if (goodImpacts.Contains(currentEffectsChangeParametrs[i].nameTargetMetod))
                {
                    currentEffectsChangeParametrs[i].Cancel();
                }
            }

            currentEffectsChangeParametrs.RemoveAll(a => goodImpacts.Contains(a.nameTargetMetod));
        }

        /// <summary>
        /// Returns true when the impact was applied or upgraded and false when it was refused. The
        /// checks run in order: enabled, shield, per-effect ignore, good or bad ignore, resistance
        /// scaling, and then dispatch by behaviour kind.
        /// </summary>
        protected override bool TryApplyImpact(ImpactBase impact)
        {
            // A disabled receiver refuses everything, even when a shield is set.
            if (enabled == false)
            {
                return false;
            }

            if (shield != null)
            {
                return shield.ApplyImpacts(impact);
            }

            // The base returns true unconditionally, and that result is not used.
            base.TryApplyImpact(impact);
            if (dictIgnores.ContainsKey(impact.nameTargetMetod))
            {
                if (dictIgnores[impact.nameTargetMetod] == true)
                {
                    Debug.Log("воздействие проигнорировано так как в настройках префаба указано игнорировать данный эффекк(" + impact.nameTargetMetod + ")");
                    return false;
                }

            }
            else
            {
                Debug.LogError("неизвестное воздействие(" + impact.nameTargetMetod + ")");
            }

            if (ignoreGoodImpacts == true)
            {
                if (goodImpacts.Contains(impact.nameTargetMetod))
                {
                    Debug.Log("воздействие проигнорировано так как в настройках префаба указано игнорировать хорошие эффекты или обьект находится под эффектом игнорирования хороших эффектов -(" + impact.nameTargetMetod + ")");
                    return false;
                }
            }

            if (ignoreBadImpacts == true)
            {
                if (badImpacts.Contains(impact.nameTargetMetod))
                {
                    Debug.Log("воздействие проигнорировано так как в настройках префаба указано игнорировать плохие эффекты или обьект находится под эффектом игнорирования плохих эффектов -(" + impact.nameTargetMetod + ")");
                    return false;
                }
            }

            // The resistance is applied to the impact object itself, so its value is already
            // scaled when Enter runs. With resistance 0.5, -30 electro damage becomes -15, and
            // lastReceivedDamageType records electro.
            if (impact.nameTargetMetod == NamesMetodImpactToEnemy.ApplyDamage || impact.nameTargetMetod == NamesMetodImpactToEnemy.ApplyHeal)
            {
                EffectChangeCurrentHp effect = impact as EffectChangeCurrentHp;
                effect.valueChangeHp = effect.valueChangeHp * (1 - dictionaryResistance[effect.typeDamage]);
                lastReceivedDamageType = effect.typeDamage;
            }

            switch (impact.typeImpactBehaviour)
            {
                case TypeImpactBehaviour.ImpactAction:
                    impact.Enter();
                    return true;

                // A repeat of an active identifier upgrades the existing entry and does not run
                // Enter again. A new identifier runs Enter, is added, and gets a callback that
                // removes it once it finishes.
                case TypeImpactBehaviour.ImpactEffectChangeParamerts:
                    ImpactSomeTimes effect = impact as ImpactSomeTimes;
                    if (currentEffectsChangeParametrs.Any(a => { return a.nameTargetMetod == effect.nameTargetMetod; }) == true)
                    {
                        currentEffectsChangeParametrs.First(a => { return a.nameTargetMetod == effect.nameTargetMetod; }).Upgrade(impact);
                    }
                    else
                    {
                        impact.Enter();
                        currentEffectsChangeParametrs.Add(effect);
                        // The closure captures this specific effect instance, so completion
                        // removes exactly the entry that was added here.
                        Action OnFinishEnd = () =>
                        {
                            currentEffectsChangeParametrs.Remove(effect);
                        };
                        effect.OnCompleteWork = OnFinishEnd;
                    }

                    return true;

                // Three cases. With no active state, the impact becomes the state. The same
                // runtime type upgrades the active state. A different type replaces it only if
                // dictConvertable allows it; otherwise it is refused.
                case TypeImpactBehaviour.ImpactEffectState:

                    if (currentEffectState != null)
                    {
                        // The match is by class, not by identifier, so two classes sharing an
                        // identifier still go through the conversion check.
                        if (currentEffectState.GetType() == impact.GetType())
                        {
                            currentEffectState.Upgrade(impact);
                            return true;
                        }
                        else
                        {
                            if (dictConvertable.ContainsKey(currentEffectState.nameTargetMetod))
                            {
                                if (dictConvertable[currentEffectState.nameTargetMetod].Contains(impact.nameTargetMetod) == true)
                                {
                                    return ConvertImpact(impact);
                                }
                            }
                            Debug.Log("эффект не применен сейчас активен другой эффект(" + currentEffectState.nameTargetMetod + ") и его невозможно конвертировать в новый (" + impact.nameTargetMetod + ")");
                            return false;
                        }
                    }
                    else
                    {
                        ApplyNewEffectState(impact);
                        return true;
                    }

                // Any other behaviour kind is reported as applied without running Enter.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Enter runs before the impact is stored. The completion callback frees the slot so later
        /// states can apply without conversion.
        /// </summary>
        private void ApplyNewEffectState(ImpactBase impact)
        {
            impact.Enter();
            currentEffectState = impact as EffectStateAbstract;
            currentEffectState.OnCompleteWork = ResetCurrentEffectState;
        }

        /// <summary>
        /// Checks the ignore flag for the new identifier again, then cancels the old state before
        /// the new one is entered and stored, so the slot never holds two states.
        /// </summary>
        public virtual bool ConvertImpact(ImpactBase impact)
        {
            if (dictIgnores[impact.nameTargetMetod] != true)
            {
                CancelCurrentEffectState();
                ApplyNewEffectState(impact);
                return true;
            }
            else
            {
                return false;
            }


        }
        /// <summary>
        /// Calls the empty base first, then cancels and clears the active state. The context-menu
        /// Clear reaches it through the base class.
        /// </summary>
        protected override void CancelCurrentEffectState()
        {
            base.CancelCurrentEffectState();
            if (currentEffectState != null)
            {
                currentEffectState.Cancel();
                currentEffectState = null;
            }

        }
        private void ResetCurrentEffectState()
        {
            currentEffectState = null;
        }
    }

}
