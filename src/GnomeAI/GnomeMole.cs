/*
 * Standalone mole AI with its own four-value state machine. It moves to random free grid cells and
 * pauses at each to pick up a nearby item. Once the inventory is full or no unvisited free cell
 * remains, it heads back to the nearest darkness point and vanishes. Every visited cell joins
 * ignoreCells, so no cell is chosen twice. Changing State recolors the mesh, enables the collider
 * only while taking an item, and raises OnChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SearchTargets;
using UnityEngine;

public class GnomeMole : MonoBehaviour, I_StateOfBehaviour {
    #region Nested classes and structs
    public enum AiMoleState
    {
        none, move, takeItem, moveOut
    }
    #endregion
    #region Inspector fields
    [SerializeField]
    float timeTake=1f;
    [SerializeField]
    float maxDistanceToItem = 1f;
    [SerializeField]
    TransformTask transformBehaviour;
    #endregion
    #region Variables
    [SerializeField]
    TypeBehaviourItem targetTypeBehaviourItem;
    [SerializeField]
    Character3DInventory inventory;
    [SerializeField]
    MeshRenderer mesh;
    Collider _collider;
    [SerializeField]
    SearchBase searchTargets;
    List<Cell> ignoreCells;
    Item targetItem;
    #endregion
    #region Properties
    AiMoleState aiState;
    public AiMoleState State
    {
        get { return aiState; }
        set
        {
            // Callbacks run only on a real change and before aiState is stored, so OnChangeAiState
            // receives the old value as previewState.
            if (aiState != value)
            {
                _collider.enabled = value == AiMoleState.takeItem;
                OnChangeAiState(aiState, value);
                 if (OnChange != null)
                    OnChange((int)value);
            }
            aiState = value;
        }
    }

    #endregion
    #region Events
    public event Action<int> OnChange;
    #endregion
    #region Variables
    #endregion
    #region Multiton
    #endregion
    #region Unity API
    void Awake()
    {
        ignoreCells = new List<Cell>();
        _collider =  GetComponent<Collider>();
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    // Use this for initialization
    void Start () {
        StartMoveToRandomPlace();
    }
    #endregion
    #region Methods
    void StartMoveToRandomPlace()
    {
        State = AiMoleState.move;
        // Only free cells not yet visited qualify; when none are left the mole goes home at once.
        var freeCell = GridSystem.i.cells.Where(a => a.isFree && !ignoreCells.Contains(a)).ToArray();
        if (freeCell.Length == 0)
        {
            GoHome();
            return;
        }
        int randIndex = UnityEngine.Random.Range(0, freeCell.Length);
        Cell targetCell = freeCell[randIndex];
        // Recorded before moving, so a later pick never returns to this cell.
        ignoreCells.Add(targetCell);
        transformBehaviour.Setup(targetCell.position,OnCompleteMoveToRandomPlace);        
    }
    #region Extends
    void OnCompleteMoveToRandomPlace()
    {
        StartCoroutine(TryTakeItem());
    }
    
    void OnChangeAiState(AiMoleState previewState, AiMoleState currentState)
    {
        
        if (currentState==AiMoleState.takeItem)
        {
            // Color marks the state: red while taking, green while leaving, blue otherwise.
            mesh.material.color = Color.red;
        }else if (currentState == AiMoleState.moveOut)
        {
            mesh.material.color = Color.green;
        }
        else
        {
            mesh.material.color = Color.blue;
        }

    }
    IEnumerator TryTakeItem()
    {
        State = AiMoleState.takeItem;

        // Waits timeTake seconds of game time before searching.
        yield return new MyYield(timeTake, TypeTime.GameTime);
        // Only the first search result is considered; no result gives null.
        targetItem = searchTargets.Find().Select(a => a.target.GetComponent<Item>()).FirstOrDefault();
        // An item counts only if it is closer than maxDistanceToItem, which defaults to 1;
        // otherwise the mole moves on without taking anything.
        if (targetItem != null &&
            UnityEngine.Vector3.Distance(targetItem.transform.position, transform.position) < maxDistanceToItem)
        {
            Take();
        }
        else
        {
            DecisionMakingAction();
        }                    
    }
    void OnCompleteTryTakeItem(bool resultTake)
    {
    }
    void Take()
    {
        inventory.AddItemToSlot(targetItem.gameObject);
        DecisionMakingAction();
    }
    void DecisionMakingAction()
    {
        // Keeps wandering while the inventory has an empty slot; otherwise it leaves.
        if (inventory.isHasEmptySlots)
            StartMoveToRandomPlace();
        else
            GoHome();
    }
    void GoHome()
    {
        State = AiMoleState.moveOut;
        transformBehaviour.Setup(LocationPath.i.GetNearesPointDarkness(transform.position), OnCompleteMoveToHome);
    }
    void OnCompleteMoveToHome()
    {
        // Reaching the darkness point removes the mole.
        Destroy(gameObject);
    }
    void OnDeath()
    {
        transformBehaviour.Cancel();
        inventory.RemoveAllItems();
        StopAllCoroutines();
        GoHome();
    }
	#endregion
    #endregion

    public int GetState()
    {
        return (int)State;
    }
}
