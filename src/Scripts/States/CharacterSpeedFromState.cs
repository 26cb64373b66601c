/*
 * Sets a move task's speed from the state a GnomeHumanoidAbstract reports through OnChange, with
 * one speed per state. ApplyChangeSpeed stores a multiplier and reapplies the last state, so the
 * new factor takes effect at once. Only the normal and with-item speeds are scaled by it.
 */
using UnityEngine;

public class CharacterSpeedFromState : MonoBehaviour, IreceivedImpactChangeSpeed
{
	[SerializeField] private TransformTask move;
	[SerializeField] private GnomeHumanoidAbstract enemy;
	[SerializeField] private float speedNormal = 1, speedWithItem = 0.5f, speedWithCart = 1, speedWithBalls = 2;

	/// <summary>
	/// The starting value is Move, so ApplyChangeSpeed before any event applies the normal speed.
	/// </summary>
	private int previousState = (int)GnomeState.Move;
	private float coeffSpeedMod = 1;

	/// <summary>
	/// Example: with a multiplier of 0.5, the normal speed 1 becomes 0.5 and the with-item speed
	/// 0.5 becomes 0.25.
	/// </summary>
	private float currentSpeedNormal{get{return (coeffSpeedMod * speedNormal);}}
	private float currentSpeedWithItem{get{return (coeffSpeedMod * speedWithItem);}}

	private void OnEnable()
	{
		enemy.OnChange += ReceivedEventChangeState;
	}

	private void OnDisable()
	{
		enemy.OnChange -= ReceivedEventChangeState;
	}

	private void ReceivedEventChangeState(int state)
	{
		// States outside these four leave the speed unchanged but are still recorded as
		// previousState.
		if((int) GnomeState.Move == state)
		{
			move.Speed = currentSpeedNormal;
		}
		else if((int) GnomeState.MoveWithCandy == state)
		{
			move.Speed = currentSpeedWithItem;
		}
		else if((int) GnomeState.MoveWithCart == state)
		{
			move.Speed = speedWithCart;
		}
		else if((int) GnomeState.FlyWithBalls == state)
		{
			move.Speed = speedWithBalls;
		}

		previousState = state;
	}

	public void ApplyChangeSpeed(float coeffSpeedModification)
	{
		coeffSpeedMod = coeffSpeedModification;
		ReceivedEventChangeState(previousState);
	}
}
