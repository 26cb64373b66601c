using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Torvalio;

//базовый класс для обьектов, которые можно хватать и смещать энергия, мелодия, конфеты, части мелодии.
public class Item : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IExtensibleBehaviour
{
    //перетаскиваемые обьекты    
    public static bool dragableItems = true;
    /// <summary>
    /// маска обьекта которую можно перетаскивать
    /// </summary>
    [SerializeField]
    LayerMask maskDrag;
    //вспомогательное состояние объекта, объект может находиться в одном из этих состояний
    private StateItem state;
    /// <summary>
    /// Общедоступное поле для хранения состояния предметов.
    /// </summary>
    public virtual StateItem StateItem
    {
        get { return state; }
        set
        {
            // Setting the same state does nothing: no events fire and no physics change.
            if (state != value)
            {
                // Order matters: listeners and OnChangeStateItem see the old state still stored,
                // and OnCriticalChanges runs only after the new one is stored.
                if (OnChangeState != null)
                    OnChangeState(state, value);
                OnChangeStateItem(state, value);
                state = value;
                CallOnCriticalChanges();
            }
        }
    }
    public event Action<StateItem, StateItem> OnChangeState;
    protected void CallOnCriticalChanges()
    {
        if (OnCriticalChanges != null)
            OnCriticalChanges();
    }

    [SerializeField]
    protected MoveTask moveBehaviour;
    //к завершению полета объект может перестать существовать, отключиться, войти в сферу действия врага и получить кинематику на себя
    protected virtual Transform pivotStorage
    {
        // Default flight destination; subclasses override it.
        get { return LocationPath.i.pivotCandy; }
    }
    //вспомогательные инструменты
    private Rigidbody _rigidbody;
    //отслеживание выбрасывания курсора мыши из зоны видимости объекта
    protected bool isDragNow;
    //спасение параметров инерции изначальных
    float startDrag, startAngularDrag;
    protected virtual void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        // Drag values from the prefab, so onLocation can restore them after being held or flown.
        startDrag = _rigidbody.drag;
        startAngularDrag = _rigidbody.angularDrag;
    }

    protected virtual void Start()
    {
        if (OnEnter != null)
            OnEnter();
    }
    protected virtual void OnDestroy()
    {
    }

    //при завершении полета объекта
    protected virtual void OnCompleteMove()
    {
        // Physics resumes on landing before any subclass changes the state.
        _rigidbody.isKinematic = false;
    }
    //действия при изменениях состояния
    protected virtual void OnChangeStateItem(StateItem previewState, StateItem currentState)
    {
        // While flying or held, code moves the item, so the body is kinematic; leaving either
        // state hands it back to physics.
        if (currentState == StateItem.fly ||
            currentState == StateItem.dragablePlayer)
            _rigidbody.isKinematic = true;//врубает кинематику

        else if (previewState == StateItem.fly ||
            previewState == StateItem.dragablePlayer)
            _rigidbody.isKinematic = false;//вырубает кинематику

        // inEnemy removes the Rigidbody entirely; onLocation adds a new one if it is missing, so
        // _rigidbody can be null in between.
        if(currentState == StateItem.inEnemy)
        {
            if (_rigidbody != null)
                Destroy(_rigidbody);
        }
        else if(currentState == StateItem.onLocation)
        {
            // Back on the location the item is unparented and its physics reset: not kinematic,
            // stored drag values, no constraints.
            transform.parent = null;
            if (_rigidbody == null)
                _rigidbody = gameObject.AddComponent<Rigidbody>();
            if(_rigidbody.isKinematic)
            _rigidbody.isKinematic = false;
            _rigidbody.angularDrag = startAngularDrag;
            _rigidbody.drag = startDrag;
            _rigidbody.constraints = RigidbodyConstraints.None;
        }
    }

    public event Action OnExit, OnEnter, OnCriticalChanges;

    protected void CallEventExit()
    {
        if (OnExit != null)
            OnExit();
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // The static switch blocks every drag handler for all items.
        if (!dragableItems) return;
        // Items held by an enemy or in flight cannot be grabbed.
        if (StateItem == StateItem.inEnemy || StateItem == StateItem.fly) return;
        isDragNow = true;
        if (StateItem == StateItem.onLocation)
        {
            // Gravity off and body frozen while held; OnEndDrag turns them back on.
            _rigidbody.useGravity = false;
            _rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
            
        StateItem = StateItem.dragablePlayer;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragableItems) return;
        if (!isDragNow) return;
        // If an enemy takes the item mid-drag, the drag ends here and later drag calls do nothing.
        if (StateItem == StateItem.inEnemy)
        {
            isDragNow = false;
            return;
        }
        //переведен на обычную систему обзора камеры но имеется конвертация из экранных координат в мировые.
        if (StateItem == StateItem.onLocation || StateItem == StateItem.dragablePlayer)
            transform.position = eventData.position.ScreenPointToWorldPoint(maskDrag).point + Vector3.up * .5f;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!dragableItems) return;
        if (!isDragNow) return;

        // Release returns a held item to onLocation, which also runs the physics reset in
        // OnChangeStateItem.
        if (StateItem == StateItem.dragablePlayer)
            StateItem = StateItem.onLocation;
        if (StateItem == StateItem.onLocation)
        {
            _rigidbody.useGravity = true;
            _rigidbody.constraints = RigidbodyConstraints.None;
        }

        // An item that began flying during the drag gets gravity back but stays kinematic from the
        // fly state.
        if (StateItem == StateItem.fly)
            _rigidbody.useGravity = true;
        
        isDragNow = false;
    }

    /// <summary>
    /// Context-menu shortcuts to force a state from the inspector.
    /// </summary>
    [ContextMenu("StateTo_INEnemy")]
    protected void StateTo_INEnemy()
    {
        StateItem = StateItem.inEnemy;
    }

    [ContextMenu("StateTo_OnLocation")]
    protected void StateTo_OnLocation()
    {
        StateItem = StateItem.onLocation;
    }
}
