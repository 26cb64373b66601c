/// <summary>
/// Управляет поведением щита в игре.
/// </summary>
namespace Impacts
{
    [UnityEngine.AddComponentMenu("Torvalio/Impacts/Received/ForShield")]
    public class ImpactReceivedShield : ImpactReceivedBase
    {
        private UnityEngine.Collider _collider;
        private UnityEngine.MeshRenderer meshRenderer;

        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponent<UnityEngine.Collider>();
            meshRenderer = GetComponent<UnityEngine.MeshRenderer>();
        }

        /// <summary>
        /// The collider and renderer follow the component's enabled flag, so disabling the shield
        /// removes both its hits and its visuals. The renderer may be missing, but the collider
        /// must exist from Awake.
        /// </summary>
        private void OnEnable()
        {
            _collider.enabled = true;
            if(meshRenderer != null)
            meshRenderer.enabled = true;
        }

        private void OnDisable()
        {
            _collider.enabled = false;
            if (meshRenderer != null)
            meshRenderer.enabled = false;
        }

        /// <summary>
        /// Passes every impact straight to the base handler unchanged.
        /// </summary>
        protected override bool TryApplyImpact(ImpactBase impacts)
        {
            return base.TryApplyImpact(impacts);
        }
    }
}
