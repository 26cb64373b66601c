/*
 * While enabled, listens for the static battle victory event and adds the number of details now on
 * the location to the saved game data.
 */
using Torvalio.RegistrGameObjects;
using UnityEngine;

public class SaveDetailsOnLocation : MonoBehaviour
{
    public void OnEnable()
    {
        BattleControllerBase.OnVictory += BattleControllerBase_OnVictory;
    }

    public void OnDisable()
    {
        // Unsubscribing keeps the static event from calling a disabled or destroyed instance.
        BattleControllerBase.OnVictory -= BattleControllerBase_OnVictory;
    }

    private void BattleControllerBase_OnVictory()
    {
        SaveCountDetails();
    }

    private void SaveCountDetails()
    {
        int countCurrentDetailsOnLocation =  ObjectsOfScene.GetCountDetailsInLocation();

        GameDataManager.AddCountDetail(countCurrentDetailsOnLocation);
    }
}
