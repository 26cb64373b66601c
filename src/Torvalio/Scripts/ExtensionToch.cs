using UnityEngine;

namespace Torvalio
{
    public static class ExtensionToch
    {
        /// <summary>
        /// Точка мира под точкой экрана (луч главной камеры по маске)
        /// </summary>
        public static RaycastHit ScreenPointToWorldPoint(this Vector2 screenPoint, LayerMask mask)
        {
            RaycastHit hit;
            Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit, Mathf.Infinity, mask);
            return hit;
        }

        public static RaycastHit ScreenPointToWorldPoint(this Touch touch, LayerMask mask)
        {
            return touch.position.ScreenPointToWorldPoint(mask);
        }
    }
}
