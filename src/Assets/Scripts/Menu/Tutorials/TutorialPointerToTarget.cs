using UnityEngine;

/// <summary>
/// Указатель туториала: стоит на цели, которую передал активатор сообщением "SetTarget"
/// </summary>
public class TutorialPointerToTarget : MonoBehaviour
{
    private Transform target;

    void SetTarget(GameObject target)
    {
        this.target = target.transform;
        LateUpdate();
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
