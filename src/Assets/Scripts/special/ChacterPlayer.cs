/*
 * Derives a wait, run or jump state for a 2D character from its Rigidbody2D velocity every frame
 * and reports changes through OnChange. It also destroys any trigger object tagged Mechanism.
 */
using System;
using UnityEngine;

public class ChacterPlayer : MonoBehaviour, I_StateOfBehaviour
{
    Rigidbody2D _rigidBody;

    TypeStateCharacterPlayer state;
    TypeTags targetTag = TypeTags.Mechanism;

    [SerializeField]
    float minSpeed = 1;
    public TypeStateCharacterPlayer State
    {
        get => state; set
        {
            if (value != state)
            {
                // Handlers run before the field is updated, so GetState called inside one still
                // returns the previous state.
                OnChange?.Invoke((int)value);
                state = value;
            }
        }
    }

    public enum TypeStateCharacterPlayer
    {
        wait = 1, run = 3, jump = 5
    }
    private void Awake()
    {
        _rigidBody = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        // Vertical motion wins over horizontal and uses a tenth of minSpeed. With minSpeed 1, vy
        // 0.2 gives jump even when vx is 5, and vy 0 with vx 1.5 gives run.
        if (_rigidBody.velocity.y > minSpeed / 10 || _rigidBody.velocity.y < -minSpeed / 10)
        {
            State = TypeStateCharacterPlayer.jump;
        }
        else if (_rigidBody.velocity.x > minSpeed || _rigidBody.velocity.x < -minSpeed)
        {
            State = TypeStateCharacterPlayer.run;
        }
        else State = TypeStateCharacterPlayer.wait;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == targetTag.ToString())
        {
            Destroy(other.gameObject);
        }
    }

    public event Action<int> OnChange;

    public int GetState()
    {
        return (int)State;

    }
}
