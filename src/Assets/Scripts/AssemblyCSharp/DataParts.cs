using UnityEngine;

/// <summary>
/// данные необходимые для создания механизма
/// </summary>
[System.Serializable]
public class DataParts
{
    [TooltipAttribute("Необходимо деталей для создания данного механизма")]
    public int NPRC_Details = 1;

    /// <summary>
    /// Метод для получения кол-во деталей для создания механизма
    /// </summary>
    /// <returns></returns>
    public int GetCountParts()
    {
        return NPRC_Details;
    }
}
