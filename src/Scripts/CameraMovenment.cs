/*
 * Moves the main camera's parent between four named viewpoints. Awake maps each TypePointCamera
 * value to an inspector transform, and Start hands the camera parent to a TransformTask.
 * MoveToView then passes the chosen viewpoint to that task and raises OnChangeCamPosition. Context
 * menu helpers copy the current camera pose into a viewpoint, or snap the camera onto a viewpoint
 * at once without the task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public enum TypePointCamera
{
    ViewGame,
    ViewGameMenu,
    ViewWorkShop,
    ViewBox
}
public class CameraMovenment : MonoBehaviour
{
    public static CameraMovenment i;

    [SerializeField]
    private Transform pointCamForGameMenu;
    [SerializeField]
    private Transform pointViewGame;
    [SerializeField]
    private Transform pointViewWorkShop;
    [SerializeField]
    private Transform pointViewBox;
    [SerializeField]
    private TransformTask transformBehaviour;
    [SerializeField]
    private UnityEvent OnChangeCamPosition;

    /// <summary>
    /// Awake rebuilds this with all four TypePointCamera values; the indexer in MoveToView throws
    /// KeyNotFoundException for any value that was not added.
    /// </summary>
    public Dictionary<TypePointCamera, Transform> dictionaryPointsView = new Dictionary<TypePointCamera, Transform>();
    
    private Transform cameraRoot
    {
        // Requires Camera.main to exist and to have a parent; moving the parent keeps the camera's
        // local offset under it.
        get { return Camera.main.transform.parent; }
    }

    private void Awake()
    {
        i = this;

        dictionaryPointsView = new Dictionary<TypePointCamera, Transform>();
        dictionaryPointsView.Add(TypePointCamera.ViewGame, pointViewGame);
        dictionaryPointsView.Add(TypePointCamera.ViewGameMenu, pointCamForGameMenu);
        dictionaryPointsView.Add(TypePointCamera.ViewWorkShop, pointViewWorkShop);
        dictionaryPointsView.Add(TypePointCamera.ViewBox, pointViewBox);
    }

    private void Start()
    {
        // The TransformTask drives the camera parent, not the camera itself.
        transformBehaviour.ControlTransform = cameraRoot;
    }

    public void MoveToView(Action callBack, TypePointCamera type)
    {
        transformBehaviour.Setup(dictionaryPointsView[type], callBack);
        // Raised right after Setup is called, so listeners run at the start of the move rather
        // than through the completion callback.
        OnChangeCamPosition.Invoke();
    }

    public void MoveToView(TypePointCamera type)
    {
        transformBehaviour.Setup(dictionaryPointsView[type]);
        OnChangeCamPosition.Invoke();
    }

    // In Editor
    [ContextMenu("SetCurrentPositionAsGameView")]
    private void SetCurrentPositionAsGameView()
    {
        // Stores the camera parent's world pose in the viewpoint, so a shot framed by hand becomes
        // the target for later moves.
        pointViewGame.position = cameraRoot.position;
        pointViewGame.rotation = cameraRoot.rotation;
    }

    // In Editor
    [ContextMenu("SetCurrentPositionAsMenuView")]
    private void SetCurrentPositionAsMenuView()
    {
        pointCamForGameMenu.position = cameraRoot.position;
        pointCamForGameMenu.rotation = cameraRoot.rotation;
    }
    // In Editor
    [ContextMenu("SetCurrentPositionAsBoxView")]
    private void SetCurrentPositionAsBoxView()
    {
        pointViewBox.position = cameraRoot.position;
        pointViewBox.rotation = cameraRoot.rotation;
    }

    // In Editor
    [ContextMenu("SetCurrentPositionAsWorkshopView")]
    private void SetCurrentPositionAsWorkshopView()
    {
        pointViewWorkShop.position = cameraRoot.position;
        pointViewWorkShop.rotation = cameraRoot.rotation;
    }

    [ContextMenu("MoveCamToGameView")]
    private void MoveCamToGameView()
    {
        // Sets the pose directly and skips both the TransformTask and OnChangeCamPosition.
        cameraRoot.position = pointViewGame.position;
        cameraRoot.rotation = pointViewGame.rotation;
    }

    [ContextMenu("MoveCamToMenuView")]
    private void MoveCamToMenuView()
    {
        cameraRoot.position = pointCamForGameMenu.position;
        cameraRoot.rotation = pointCamForGameMenu.rotation;
    }

    [ContextMenu("MoveCamToBoxView")]
    private void MoveCamToBoxView()
    {
        cameraRoot.position = pointViewBox.position;
        cameraRoot.rotation = pointViewBox.rotation;
    }

    [ContextMenu("MoveCamToWorkshopView")]
    private void MoveCamToWorkshopView()
    {
        cameraRoot.position = pointViewWorkShop.position;
        cameraRoot.rotation = pointViewWorkShop.rotation;
    }
}
