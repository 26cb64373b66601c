using UnityEngine;
using UnityEngine.UI;

public class ScrollRectPreparingBattle : ScrollRectSnap
{

    /// <summary>
    /// Количество доступных механизмов минус 4
    /// </summary>
    /// <returns></returns>
    protected override int GetCountElements()
    {
        // Four or fewer available mechanisms give zero or less.
        return GameDataManager.GetAvilableMechanism().Length - 4 ;
    }
}
