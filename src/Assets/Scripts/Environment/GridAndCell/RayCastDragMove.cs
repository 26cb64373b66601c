using UnityEngine;
using UnityEngine.Events;

public class RayCastDragMove : RayCastDrag
{
    [SerializeField]
    Vector3 maxReplace = Vector3.one;
    [SerializeField]
    LayerMask maskGround;
    [SerializeField]
    BoolVector freezPosition; //заморозка позиции по определенным осям
    [SerializeField]
    float distanceSnap = 2.2f; //размер клетки, до которой можно доставлять платформы
    [SerializeField]
    float speedSmoothing = 2.5f; //скорость с которой восстанавливается позиция
    bool isMovedNow =false;

    bool IsMovedNow
    {
        get { return isMovedNow; }
        set {
            if (isMovedNow != value)
            {
                // Events fire only when the value changes, so each start event is paired with one
                // stop event.
                if (value) OnStartDragEvent.Invoke();
                else OnStopMoveEvent.Invoke();
                isMovedNow = value;
            }
        }
    }

    [SerializeField]
    UnityEvent OnStartDragEvent; //вызывается когда объект потянули
    [SerializeField]
    UnityEvent OnStopMoveEvent; //вызывается когда объект успокоился

    RaycastHit hitGround; //информация о последнем рейкасте
    Vector3 replaceVector; //вектор отступа от точки прикосновения
    Vector3 startPosition; //начальная позиция объекта
    Vector3 targetPosition; //текущая позиция назначения
    Vector3 inertialForce; //инерциальная сила

    protected override void Awake()
    {
        base.Awake();
        // Fixed once here. The clamp in OnDrag and the snap in OnEndDrag are both measured from
        // this point.
        startPosition = transform.position;
        targetPosition = transform.position;
    }

    protected override void Update()
    {
        base.Update();
        // While dragging this stays true whatever the distance. After release it stays true until
        // the object is within 0.2 units of the target.
        IsMovedNow = Vector3.Distance(transform.position, targetPosition) > 0.2f || isDragNow;
        //если мы находимся далеко от цели то двигаем к ней себя
        if (IsMovedNow)
        {
            // MoveTowards never overshoots. With speed 2.5 and a 0.02 s frame the step is 0.05
            // units.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speedSmoothing * Time.deltaTime);
        }
    }

    protected override void OnDrag()
    {
        base.OnDrag();
        //получаем координаты прикосновения к земле
        if (!Physics.Raycast(lastRay, out hitGround, 100f, maskGround))
            return;
        //учитывая отступ (ведь мы можем дотронуться не в самую главную точку о.О) определяем на какой позиции мы остановились
        targetPosition = transform.position;
        if (!freezPosition.x)
            targetPosition.x = hitGround.point.x;
        if (!freezPosition.y)
            targetPosition.y = hitGround.point.y;
        if (!freezPosition.z)
            targetPosition.z = hitGround.point.z;
        targetPosition += replaceVector;

        //определяем ближайшую точку относительно начальной с учетом того что мы не должны удалиться больше чем максимальное смещение
        var result = targetPosition - startPosition;
        //результат =  заново определяем его на основании максимальных смещений
        float x = Mathf.Clamp(result.x, -maxReplace.x, maxReplace.x);
        float y = Mathf.Clamp(result.y, -maxReplace.y, maxReplace.y);
        float z = Mathf.Clamp(result.z, -maxReplace.z, maxReplace.z);
        result = new Vector3(x, y, z);
        //передаем результат границ в конечную позицию назначения таким образом ограничиваем центр масс в заданных границах
        targetPosition = startPosition + result;
        //тпдаем новое положение объекта
        transform.position = targetPosition;
    }

    protected override void OnStartDrag()
    {
        base.OnStartDrag();

        //получаем координаты прикосновения к земле
        bool isHitGround = Physics.Raycast(lastRay, out hitGround, 100f, maskGround);
        //определяем вектор отступа (точки нажатия) от центра масс
        replaceVector = isHitGround ? transform.position - hitGround.point : Vector3.zero;
        IsMovedNow = true;
    }

    protected override void OnEndDrag()
    {
        base.OnEndDrag();
        
        if (!freezPosition.x)
            targetPosition.x = (Mathf.Round((targetPosition.x - startPosition.x) / distanceSnap) * distanceSnap) + startPosition.x;
        if (!freezPosition.y)
            targetPosition.y = (Mathf.Round((targetPosition.y - startPosition.y) / distanceSnap) * distanceSnap) + startPosition.y;
        if (!freezPosition.z)
            targetPosition.z = (Mathf.Round((targetPosition.z - startPosition.z) / distanceSnap) * distanceSnap) + startPosition.z; 
    }
}
