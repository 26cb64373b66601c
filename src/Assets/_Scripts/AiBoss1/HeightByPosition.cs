using UnityEngine;

/// <summary>
/// Высота обьекта: начальная плюс replaceY, изменяется плавно со скоростью speed
/// </summary>
public class HeightByPosition : MonoBehaviour
{
    public float replaceY;
    [SerializeField] private float speed = 1f;
    private float startingY;

    private void Awake()
    {
        startingY = transform.position.y;
    }

    private void Update()
    {
        Vector3 position = transform.position;
        position.y = Mathf.MoveTowards(position.y, startingY + replaceY, speed * PauseManager.DeltaTime(TypeTime.GameTime));
        transform.position = position;
    }
}
