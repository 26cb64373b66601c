/*
 * Turns an enemy into a wandering pig. On enable it hides the normal mesh, spawns the pig prefab
 * as a child of the TransformTask's controlled transform and sends it to random nearby points one
 * after another. On disable it restores the mesh, destroys the pig and cancels movement.
 */
using System;
using UnityEngine;

public class EnemyPigState : MonoBehaviour
{
    [SerializeField]
    private GameObject mesh;
    [SerializeField]
    private TransformTask transformTask;
    [SerializeField]
    private GameObject prefabPig;

    private GameObject instancePig;

    private Transform controlledTransform;

    private const float distanceRandomMove = 2f;
    private void OnEnable()
    {
        mesh.SetActive(false);
        controlledTransform = transformTask.ControlTransform;
        instancePig = Instantiate(prefabPig, controlledTransform.position, controlledTransform.rotation);
        instancePig.transform.parent = controlledTransform;
        GoToRandomPlace();
    }

    private void OnDisable()
    {
        mesh.SetActive(true);
        Destroy(instancePig);
        transformTask.Cancel();
    }

    private void GoToRandomPlace()
    {

        var randomValueX = UnityEngine.Random.Range(-distanceRandomMove, distanceRandomMove);
        var randomValueZ = UnityEngine.Random.Range(-distanceRandomMove, distanceRandomMove);
        // Offsets reach up to 2 units on X and Z with the height kept: from (10,0,5) with offsets
        // 1.5 and -0.7 the target is (11.5,0,4.3).
        Vector3 newPoint = new Vector3(
        controlledTransform.position.x + randomValueX,
        controlledTransform.position.y,
        controlledTransform.position.z + randomValueZ);
        transformTask.Setup(newPoint, GoToRandomPlace);
    }
}
