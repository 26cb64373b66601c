/// <summary>
/// Значение и признак успешности его получения
/// </summary>
public class BoolValuePair<T>
{
    public T value;
    public bool result;

    public BoolValuePair(T value, bool result)
    {
        this.value = value;
        this.result = result;
    }
}
