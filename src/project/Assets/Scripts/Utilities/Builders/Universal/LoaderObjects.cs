using UnityEngine;

/// <summary>
/// Загружает из папки ресурсов обьект, имя которого совпадает с элементом перечисления
/// </summary>
public class LoaderObjects<T1, T2> where T2 : Object
{
    private string directory;

    public LoaderObjects(string _directory)
    {
        directory = _directory;
    }

    public T2 GetObjectByType(T1 type)
    {
        return Resources.Load<T2>(directory + "/" + type.ToString());
    }
}
