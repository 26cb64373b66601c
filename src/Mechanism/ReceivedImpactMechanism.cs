/*
 * Applies injury and destruction to a mechanism on the same GameObject. Injury switches the
 * mechanism Off, spawns injury FX parented to it and darkens its renderers. Reverting undoes each
 * of these steps and restores the earlier state, so ApplyInjury must come before
 * ApplyRevertInjury.
 */
using UnityEngine;
using Torvalio;


public class ReceivedImpactMechanism : MonoBehaviour, IReceivedImpactMechanism
{
	[SerializeField]
	Renderer[] rendererComponents;
	Color previousColor;
	FxGroup fxInjuryInstance;
	protected MechanismState stateBeforeInjury;
	IMechanismState iMechanismState;

	Color colorOfRenderer
	{
		get
		{
			// Reads only the first renderer while the setter writes all of them, so a revert gives
			// every renderer the first renderer's old colour.
			return rendererComponents[0].material.color;
		}
		set
		{
			for (int iRenderer = 0; iRenderer < rendererComponents.Length; iRenderer++) 
			{
				rendererComponents[iRenderer].material.color = value;	
			}
		}
	}

	void Awake()
	{
		iMechanismState = gameObject.GetInterface<IMechanismState>();
		// With no renderers assigned, all child renderers are used.
		if(rendererComponents == null || rendererComponents != null && rendererComponents.Length == 0)
		{
			rendererComponents = GetComponentsInChildren<Renderer>();
		}
	}

	#region IReceivedImpactMechanism
	public void ApplyDestroy()
	{
		iMechanismState.DestroyMe();
	}

	public void ApplyInjury()
	{
		stateBeforeInjury = iMechanismState.State;
		iMechanismState.State = MechanismState.Off;
		var positionFX = rendererComponents[0].transform.position;
		fxInjuryInstance = BuilderFXAsPool.MakeByType(TypeParticleSystem.FxInjury, positionFX, Quaternion.identity);
		fxInjuryInstance.SetFxShape(gameObject);
		fxInjuryInstance.transform.parent = transform;
		fxInjuryInstance.transform.localRotation = Quaternion.identity;
		fxInjuryInstance.SetEmission(true);
		previousColor = colorOfRenderer;
		// Moves the colour halfway to black: a colour of (1, 0.4, 0.2) becomes (0.5, 0.2, 0.1).
		colorOfRenderer = Color.Lerp(colorOfRenderer, Color.black, 0.5f);
	}

	public void ApplyRevertInjury()
	{
		colorOfRenderer = previousColor;
		fxInjuryInstance.transform.parent = null;
		fxInjuryInstance.SetEmission(false);
		iMechanismState.State = stateBeforeInjury;
	}
	#endregion
}
