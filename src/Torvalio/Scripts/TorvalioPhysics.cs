using UnityEngine;

namespace Torvalio
{
    public static class TorvalioPhysics
    {
        /// <summary>
        /// Сила броска под углом (в градусах) к горизонту, чтобы по параболе попасть из from в target:
        /// для Rigidbody.AddForce в режиме Force и массы 1 (скорость, делённая на Time.fixedDeltaTime)
        /// </summary>
        public static Vector3 GetForceForParabolicToTarget(Vector3 from, Vector3 target, float angle)
        {
            Vector3 horizontal = new Vector3(target.x - from.x, 0f, target.z - from.z);
            float distance = horizontal.magnitude;
            float height = target.y - from.y;
            float radians = angle * Mathf.Deg2Rad;
            float gravity = -Physics.gravity.y;
            float denominator = 2f * Mathf.Cos(radians) * Mathf.Cos(radians) * (distance * Mathf.Tan(radians) - height);
            if (distance < 0.0001f || denominator <= 0f)
                return Vector3.zero;
            float speed = Mathf.Sqrt(gravity * distance * distance / denominator);
            return (horizontal.normalized * speed * Mathf.Cos(radians) + Vector3.up * speed * Mathf.Sin(radians)) / Time.fixedDeltaTime;
        }
    }
}
