/*
 * Base component for volumes that answer whether a world position lies inside them.
 */
using UnityEngine;
using Torvalio.Geometry;

namespace Torvalio.Geometry
{
    public abstract class Shape : MonoBehaviour
    {
        public abstract bool ContainsPosition(Vector3 pos);
    }
}
