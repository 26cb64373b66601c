using UnityEngine;

public class CharacterSpeedFromState : MonoBehaviour, IreceivedImpactChangeSpeed
{
	[SerializeField] private TransformTask move;
	[SerializeField] private GnomeHumanoidAbstract enemy;
	[SerializeField] private float speedNormal = 1, speedWithItem = 0.5f, speedWithCart = 1, speedWithBalls = 2;

	private int previousState = 1;
	private float coeffSpeedMod = 1;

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
		if((int) CharacterStates.Move == state)
		{
			move.Speed = currentSpeedNormal;
		}
		else if((int) CharacterStates.MoveWithItem == state)
		{
			move.Speed = currentSpeedWithItem;
		}
		else if((int) CharacterStates.MoveWithCart == state)
		{
			move.Speed = speedWithCart;
		}
		else if((int) CharacterStates.MoveWithBalls == state)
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
