/*
 * Runs the king boss as a priority-driven action picker. Start builds one list from the Inspector
 * actions: a change-place group of move then rotate, the non-target spells, each target spell
 * wrapped in a group that rotates first, and the gnome spawn. After each real action the king
 * idles once, then starts the highest-priority action not yet used. When none is usable, all used
 * flags are cleared and picking starts again.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Torvalio.AnimatorsController;
using GameAction;

public class King : MonoBehaviour, I_StateOfBehaviour
{
    [SerializeField] ActionWaitVariant actionIdle;
    [SerializeField] ActionNonTargetVariant actionSpawnGnome;
    [SerializeField] ActionToTargetVariant[] actionsTargetSpell;
    [SerializeField] ActionToTargetVariant[] actionsNotTargetSpell;
    ActionGroupVariant actionChangePlace;
    [SerializeField]
    MoveActionVariant move;
    [SerializeField]
    MoveActionVariant rotate;
    /// <summary>
    /// Overwritten in Start with the built list, so Inspector entries here are replaced.
    /// </summary>
    [SerializeField] ActionVariantBAse[] actions;
    /// <summary>
    /// Centre around which every random free grid position is taken.
    /// </summary>
    Vector3 startPos;
    //шаблон - сообщает объекту что в ближайшее время нужно сделать паузу - это позволяет контролировать логику действия в специализированном месте
    bool needWait;
    public enum KingState
    {
        Idle,Move,Rotate,CastSpellNotTarget,CastSpellToTarget
    }
 KingState state;
    public KingState State
    { get
        {
            return state;
        }
        set
        {
            if (state!=value)
            {
                OnChange?.Invoke((int)value);
                state = value;
            }
        }
    }

    public event Action<int> OnChange;

    public int GetState()
    {
        return (int)state;
    }


    private void Start()
    {
        actionChangePlace = new ActionGroupVariant(0, move, rotate);
        List<ActionVariantBAse> list = new List<ActionVariantBAse>() { actionChangePlace };
        list.AddRange(actionsNotTargetSpell);
        // Each wrap keeps the spell's priority and shares the one rotate variant; because starting
        // a group marks all its children used, running any group leaves rotate used and every
        // group containing it unavailable until ResetActionsUsed.
        ActionGroupVariant[] arrayActionsToTargetMove = actionsTargetSpell.Select((a) => { return new ActionGroupVariant(a.priority, rotate, a); }).ToArray();
        list.AddRange(arrayActionsToTargetMove);
        list.Add(actionSpawnGnome);
        actions = list.ToArray();
        foreach (var action in actions)
        {
            // Group King setters pass the king on to their children, which need it for King.State
            // and for coroutines.
            action.King = this;
        }
        actionIdle.King = this;
        startPos = transform.position;
        ChooseNextAction();
    }
    void ChooseNextAction()
    {
        // Alternates: every real action is followed by one actionIdle wait.
        if (needWait)
        {
            actionIdle.StartAction(OnCompleteAction, Vector3.zero);
            needWait = false;
        }
        else
        {
            //чтод проверить о возможности выполнить действие - это главное условие - что нужно выполнить именно так
            if (CheckAvailableAction())
            {
                //ищем действие  для выполнения - с учетом приотрета
                ActionVariantBAse actionVariant = ChooseAction();
                //Получаем рандомную позицию
                Vector3 inputPos = GridSystem.i.GetFreeRandomPositionInRangeByPosition(1.0f, 3, startPos);
                Vector3 camPos = Camera.main.transform.position;

                // The camera's ground point at y 0; in the change-place group, move receives
                // inputPos and rotate receives this point.
                Vector3 outputpos = new Vector3(camPos.x ,0, camPos.z);
                //запускаем действие - разработал не слуайно - так как чило входырных компонентов позволяет и управлять действием
                actionVariant.StartAction(OnCompleteAction, inputPos, outputpos);
                //Делаем перерыв
                needWait = true;
            }
            else
            {
                // Clears every used flag and retries at once through OnCompleteAction.
                ResetActionsUsed();
                OnCompleteAction(false);
            }
        }
    }

    void OnCompleteAction(bool success)
    {
        // The result is ignored; every completion leads to the next pick.
        ChooseNextAction();
    }

    //Проверка действия - достаточно сделать одно из действий - может и не успешно -но сделать можно
    public bool CheckAvailableAction()
    {
       // Target variants rerun their search on each check, so this call also refreshes their
       // target lists.
       return actions.Any((a) => { return a.CheckAvailableAction(); });
    }
    //Сбросить выполненные действия
    void ResetActionsUsed()
    {
        foreach (var action in actions)
        {
            action.WasUsed = false;
        }
    }
    //выбрать действие
    public ActionVariantBAse ChooseAction()
    {
        //Отсортировать по возможности доступных действий
        ActionVariantBAse[] availableAction = actions.Where((a) => { return a.CheckAvailableAction(); }).ToArray();
        // OrderByDescending is stable, so equal priorities keep list order; e.g. change-place wins
        // a tie at priority 0 because it is listed first.
        availableAction = availableAction.OrderByDescending((a) => { return a.priority; }).ToArray();
        return availableAction[0];

    }
    //Класс который содержит информацию о том как в каком и какой месторасположении, и какое именно выполнить действие из характерных
    [Serializable]
    public abstract class ActionVariantBAse
    {
        /// <summary>
        /// Higher values are picked first; the range is 0 to 255.
        /// </summary>
        public byte priority;
        /// <summary>
        /// Stored by StartAction; variants that finish themselves call it, while others hand the
        /// callback straight to their ActionBase.
        /// </summary>
        protected Action<bool> callBack;
        public KingState state;
        [HideInInspector]
        King king;
        virtual public King King
        {
            get
            {
                return king;
            }
            set
            {
                king = value;
            }
        }
        bool wasUsed;
        virtual public bool WasUsed
        {
            get
            {
                return wasUsed;
            }
            set
            {
                wasUsed = value;
            }
        }
        virtual public bool CheckAvailableAction()
        {
            return !WasUsed;
        }
        virtual public void StartAction(Action<bool> actionCallBack, params Vector3[] targetPos)
        {
            // Marks the variant used so it is skipped until ResetActionsUsed, and shows its state
            // on the king.
            WasUsed = true;
            callBack = actionCallBack;
            King.State = state;
        }
    }
    [Serializable]
    public class ActionWaitVariant : ActionVariantBAse
    {

        [SerializeField]
        float timedeley = 1;
        public override void StartAction(Action<bool> actionCallBack, params Vector3[] targetPos)
        {
            base.StartAction(actionCallBack, targetPos);
            // The coroutine runs on the king, since this serializable class is not a
            // MonoBehaviour.
            King.StartCoroutine(ProgrammWait());
        }



        IEnumerator ProgrammWait()
        {
            yield return new MyYield(timedeley, TypeTime.GameTime);
            callBack(true);

        }
    }
    [Serializable]
    public class ActionToTargetVariant: ActionVariantBAse
    {
        public TargetInfo[] targets;
        [SerializeField]
        SearchTargets.SearchBase finderTargets;
        [SerializeField]
        ActionBase action;

        public override bool CheckAvailableAction()
        {
            targets = finderTargets.Find();
            // Needs at least one target and an unused flag; targets is updated even when the
            // result is false.
            return targets.Length > 0 && base.CheckAvailableAction();

        }
        public override void StartAction(Action<bool> actionCallBack, params Vector3[] targetPos)
        {
            base.StartAction(actionCallBack, targetPos);
            // Searches only if no check has filled targets yet; otherwise the list from the latest
            // CheckAvailableAction is reused.
            if (targets==null)
            {
                targets = finderTargets.Find();
            }
            // The first found target is the one acted on; targetPos is not used here.
            action.StartAction(targets[0].target,actionCallBack);
        }
    }
    [Serializable]
    public class ActionNonTargetVariant : ActionVariantBAse
    {
       [SerializeField]
        ActionBase action;

        public override bool CheckAvailableAction()
        {

            return  base.CheckAvailableAction();
        }

        public override void StartAction(Action<bool> actionCallBack, params Vector3[] targetPos)
        {
            base.StartAction(actionCallBack, targetPos);
            action.StartAction(actionCallBack);
        }
    }
    [Serializable]
    public class MoveActionVariant : ActionVariantBAse
    {
        [SerializeField]
        TransformTask transformTask;
        public override bool CheckAvailableAction()
        {
            return  base.CheckAvailableAction();
        }

        public override void StartAction(Action<bool> actionCallBack, params Vector3[] targetPos)
        {
            // Only targetPos[0] is used as the destination, and the callback reports true when the
            // TransformTask finishes.
            base.StartAction(actionCallBack, targetPos[0]);
            transformTask.Setup(targetPos[0], OnComplete);
        }
        void OnComplete()
        {
            callBack(true);
        }
    }
    [Serializable]
    public class ActionGroupVariant : ActionVariantBAse
    {
        [HideInInspector]
        public ActionVariantBAse[] actions;

        /// <summary>
        /// Built in code rather than from the Inspector; children run in the given order.
        /// </summary>
        public ActionGroupVariant(byte _priority,params ActionVariantBAse[] _actions)
        {
            priority = _priority;
            actions = _actions;
        }
        override public King King
        {
            get
            {
                return base.King;
            }
            set
            {
                foreach (var action in actions)
                {
                    action.King = value;
                }
                base.King = value;
            }
        }
        /// <summary>
        /// The setter passes the flag to all children, but the getter returns only the group's own
        /// flag.
        /// </summary>
        override public bool WasUsed
        {
            get
            {
                return base.WasUsed;
            }
            set
            {
                foreach (var action in actions)
                {
                    action.WasUsed = value;
                }
                base.WasUsed = value;
            }
        }
        public override bool CheckAvailableAction()
        {
           // Availability depends only on the children, not on the group's own flag.
           return  actions.All((a) => { return a.CheckAvailableAction(); });
        }
        public override void StartAction(Action<bool> actionCallBack, params Vector3[] _targetPos)
        {
            targetPos = _targetPos;
            base.StartAction(actionCallBack,targetPos[0]);
            StartCurrentTask();
        }
        int indexCurrentAction;
        Vector3[] targetPos;
        void StartCurrentTask()
        {
            // In a spell group, each step before the spell gets the spell's first target position,
            // so rotate aims at that target; otherwise step i gets targetPos[i], e.g. change-place
            // gives move inputPos and rotate outputpos.
            if (actions[actions.Length - 1] is ActionToTargetVariant&&indexCurrentAction!=actions.Length - 1)
            {
             var action=  actions[actions.Length - 1] as ActionToTargetVariant;
             
             actions[indexCurrentAction].StartAction(OnCompleteAction, action.targets[0].target.transform.position);
            }
            else
                actions[indexCurrentAction].StartAction(OnCompleteAction, targetPos[indexCurrentAction]);
        }
        void OnCompleteAction(bool success)
        {
            // Advances on any result; after the last child the index returns to 0 so the group can
            // run again, and the group's callback reports true.
            indexCurrentAction++;
                if (indexCurrentAction>=actions.Length)
                {
                indexCurrentAction = 0;
                callBack(true);
                }
                else
                {
                    StartCurrentTask();
                }
        }
    }
}
