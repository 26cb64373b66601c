/*
 * Spins its GameObject every frame by speedRotate degrees per second on each axis.
 */
using UnityEngine;

public class RotateThis : MonoBehaviour
{
    public Vector3 speedRotate;

    private void Start()
    {

    }

    private void Update()
    {
        transform.Rotate(speedRotate * Time.deltaTime);
    }
}
