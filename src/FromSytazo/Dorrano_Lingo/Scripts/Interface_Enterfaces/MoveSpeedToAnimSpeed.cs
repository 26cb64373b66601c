/*
 * Scales a character's animation playback to its movement speed. The inspector-assigned state
 * source must implement I_StateOfBehaviour, and the AnimatorsController comes from the inspector
 * or else from a search of children. On each speed or state change, the speed is divided by
 * countMetrsPerSecondsOfAnim while the state is one of statesOfMove; otherwise playback returns to
 * 1.
 */
using UnityEngine;
using System.Linq;
using Torvalio;

public class MoveSpeedToAnimSpeed : MonoBehaviour
{
    [SerializeField]
    MonoBehaviour sourceState;
    I_StateOfBehaviour stateOfBehaviour;
    [SerializeField]
    Torvalio.AnimatorsController.AnimatorsController characterAnimation;
    [SerializeField]
    TransformTask transformBehaviour;
    [SerializeField]
    int[] statesOfMove = new int[] { 1, 4, 17 };
    [SerializeField]
    float countMetrsPerSecondsOfAnim = 3;

    bool isMovingState
    {
        get
        {
            return statesOfMove.Contains(stateOfBehaviour.GetState());
        }
    }

    public void Awake()
    {
        if (sourceState == null)
            Debug.LogError("в инспекторе не назначен источник интерфейса I_StateOfBehaviour");
        else
            if (!(sourceState is I_StateOfBehaviour))
                Debug.LogError("источник интерфейса (I_StateOfBehaviour) не реализует ожидаемый интерфейс");
            else
                stateOfBehaviour = sourceState as I_StateOfBehaviour;
        if (characterAnimation == null)
        {
            Debug.LogWarning("characterAnimation не назначен в инспекторе, будет сделалана попытка найте его в дочерних обьектах");
            characterAnimation = GetComponentInChildren<Torvalio.AnimatorsController.AnimatorsController>();
        }
        if (characterAnimation == null)
        {
            Debug.LogError("AnimationController не найден в дочерних обьектах");
            return;
        }
        else
            characterAnimation.SpeedAnimation = transformBehaviour.Speed;
    }
    private void OnEnable()
    {
        transformBehaviour.OnChangeSpeed += ApplySpeedCharacter;
        stateOfBehaviour.OnChange += OnChangeState;
    }

    private void OnDisable()
    {
        transformBehaviour.OnChangeSpeed -= ApplySpeedCharacter;
        stateOfBehaviour.OnChange -= OnChangeState;
    }

    void OnChangeState(int state)
    {
        ApplySpeedCharacter(transformBehaviour.Speed);
    }

    void ApplySpeedCharacter(float speedMove)
    {
        // With speed 6 and countMetrsPerSecondsOfAnim 3, a moving state plays the animation at 2,
        // twice normal speed.
        float currAnimationSpeed = speedMove / countMetrsPerSecondsOfAnim;
        if (isMovingState)
            characterAnimation.SpeedAnimation = currAnimationSpeed;
        else
            characterAnimation.SpeedAnimation = 1;
    }
}
