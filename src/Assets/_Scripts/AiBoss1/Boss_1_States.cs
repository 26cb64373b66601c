using UnityEngine;

public class Boss_1_States : MonoBehaviour, I_StateOfBehaviour
{
    BossState stateBoss;
    public BossState State
    {
        get { return stateBoss; }
        set
        {
            // Handlers run before the field is updated, so GetState inside a handler still returns
            // the previous state. Setting the same value raises nothing.
            if (stateBoss != value)
            {
                OnChange?.Invoke((int)value);
                stateBoss = value;
            }
        }
    }

    public event System.Action<int> OnChange;

    public int GetState()
    {
        return (int)stateBoss;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
