/*
 * Maps a TypeVector value to a Unity vector: the six axis directions, one, zero, and two diagonal
 * blends. Any value without a case logs a warning and falls back to defautVector, which is
 * Vector3.one.
 */
using UnityEngine;

namespace VectorOptions
{
    public static class VectorOptions
    {
        public static Vector3 GetVectorByType(TypeVector vector)
        {
            switch (vector)
            {
                case TypeVector.Forward:
                    return Vector3.forward;
                case TypeVector.Back:
                    return Vector3.back;
                case TypeVector.Left:
                    return Vector3.left;
                case TypeVector.Right:
                    return Vector3.right;
                case TypeVector.Up:
                    return Vector3.up;
                case TypeVector.Down:
                    return Vector3.down;

                case TypeVector.One:
                    return Vector3.one;
                case TypeVector.Zero:
                    return Vector3.zero;

                case TypeVector.BackUp:
                    // Lerp at 0.5 gives the midpoint (0, 0.5, -0.5), which is not a unit vector;
                    // its length is about 0.707.
                    return Vector3.Lerp(Vector3.back, Vector3.up, 0.5f);
                case TypeVector.ForwardUp:
                    return Vector3.Lerp(Vector3.forward, Vector3.up, 0.5f);
                default:
                    {
                        Debug.LogWarning("Выбран дефолтный вектор, это может стать причиной неправильной работы");
                        return defautVector;
                    }
            }
        }

        static Vector3 defautVector = Vector3.one;
    }
}
