/*
 * Hides the confirm-action UI at start. On the first ManagerSelectFreeCellOnGrid.OnChangePlace
 * event it shows that UI again, unsubscribes and calls ReturnControll with true.
 */
using UnityEngine;

public class Tutorial_12_SelectPlace : TutorialController
{
    private GameObject confirmAction;

    protected override void Start()
    {
        base.Start();
        confirmAction = FindObjectOfType<UIConfirmAction>().gameObject;
        confirmAction.SetActive(false);
        ManagerSelectFreeCellOnGrid.OnChangePlace += OnCompleteSelectPlace;
    }

    private void OnCompleteSelectPlace(Vector3 v)
    {
        confirmAction.SetActive(true);
        ManagerSelectFreeCellOnGrid.OnChangePlace -= OnCompleteSelectPlace;
        ReturnControll(true);
    }
}
