/*
 * An abstract MonoBehaviour base type that declares no members of its own.
 */
using UnityEngine;

public abstract class GizmoDraw : MonoBehaviour
{
}
