/*
 * On each fixed tick, searches for objects and, when the transform task's component is disabled,
 * starts that task toward the first object found. Disabling this component cancels a running task.
 */
using SearchTargets;
using UnityEngine;


public class RotateToTarget : MonoBehaviourFixUpdate
{
    [SerializeField] SearchBase searcherObjects;

    [SerializeField] TransformTask transformTask;

    private void OnEnable()
    {

    }
    private void OnDisable()
    {
        if (transformTask.enabled)
            transformTask.Cancel();
    }

    protected override void Fixed_Update()
    {
        var objects = searcherObjects.Find();
        if (objects != null && objects.Length > 0)
        {
            if (!transformTask.enabled)
            {
                transformTask.Setup(objects[0].target.transform);
            }

        }
    }
}
