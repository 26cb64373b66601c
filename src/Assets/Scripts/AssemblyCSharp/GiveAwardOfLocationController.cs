/*
 * Keeps the latest location award from GameDataManager in a static slot shared by all instances,
 * so any scene can show it later through the static methods. The slot only fills while some
 * instance is enabled, and it is cleared once the award is shown.
 */
using UnityEngine;

public class GiveAwardOfLocationController : MonoBehaviour
{
    static Award lastAward;

    private void Start()
    {
    }

    private void OnEnable()
    {
        GameDataManager.OnPlayerReceivedAwardOfLocation += OnPlayerReceivedAwardOfLocation;
    }
    private void OnDisable()
    {
        GameDataManager.OnPlayerReceivedAwardOfLocation -= OnPlayerReceivedAwardOfLocation;
    }

    void OnPlayerReceivedAwardOfLocation(Award award)
    {
        lastAward = award;
    }

    public static bool CheckAwardReceived()
    {
        if (lastAward == null)
            return false;
        else
            return true;
    }



    /// <summary>
    /// With a pending award, opens the award dialog with its sprite and count, passes callBack to
    /// it and clears the award; with none, runs callBack at once.
    /// </summary>
    public static void TryGiveAward(System.Action callBack)
    {
        if (lastAward != null)
        {

            Debug.Log("демонстрируем получение подарка");
            UIShowAward window = UIWindowDialog.OpenDialog(callBack, UIDialogType.UIWindowShowPurchasedMech) as UIShowAward;
            window.Init(lastAward.GetSpriteAward(), lastAward.count);
            lastAward = null;


        }
        else
        {
            callBack();
        }

    }

}
