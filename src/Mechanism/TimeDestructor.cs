using UnityEngine;

/// <summary>
/// Уничтожает свой обьект через timeDeley секунд
/// </summary>
public class TimeDestructor : MonoBehaviour
{
    public float timeDeley = 1f;

    private void Start()
    {
        Destroy(gameObject, timeDeley);
    }
}
