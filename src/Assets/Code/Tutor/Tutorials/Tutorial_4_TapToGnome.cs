/*
 * Teaches tapping a gnome. Item dragging is switched off, every existing Candy is hidden and
 * pushed 999 units along forward, and a gnome and a candy are spawned at two points. The gnome's
 * OnExit destroys the candy and succeeds; the gnome reaching MoveWithCandy or the candy reaching
 * inEnemy destroys both and fails. ReturnControll is overridden so every outcome restores dragging
 * and moves the hidden candies back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_4_TapToGnome : TutorialController
{
    [SerializeField]
    private Transform pointGnomeSpawn;
    [SerializeField]
    private Transform pointCandySpawn;
    private GnomeHumanoidAbstract gnome;
    private Item item;
    private Candy[] arrCandys;

    protected override void Start()
    {
        base.Start();

        Item.dragableItems = false;

        // Collected before the tutorial candy is spawned, so that candy is never hidden or moved
        // back.
        arrCandys = FindObjectsOfType<Candy>();

        foreach (var t in arrCandys)
        {
            t.gameObject.SetActive(false);
            // ReturnControll subtracts the same 999 offset once per call, which returns each candy
            // to its start position.
            t.transform.position += Vector3.forward * 999;
        }

        var gnomeInstance = BuilderFromResources.MakePrefabByType<TypeBehaviourGnomes>(TypeBehaviourGnomes.Gnome_Simple_Normal, pointGnomeSpawn.position);

        gnome = gnomeInstance.GetComponent<GnomeHumanoidAbstract>();
        gnome.OnExit += OnDeathGnome;

        // Для того чтобы следить за состоянием
        gnome.OnChange += Gnome_OnChangeState;

        var itemInstance = BuilderFromResources.MakePrefabByType<TypeBehaviourItem>(TypeBehaviourItem.Candy, pointCandySpawn.position);
        item = itemInstance.GetComponent<Item>();
        item.OnChangeState += OnChangeStateItem;





    }

    private void Gnome_OnChangeState(int state)
    {
        var s = (GnomeState)state;

        if (s == GnomeState.MoveWithCandy)
        {
            gnome.OnChange -= Gnome_OnChangeState;

            Destroy(gnome.gameObject);
            Destroy(item.gameObject);

            ReturnControll(false);
        }
    }

    protected override void Update()
    {
        base.Update();

        // Keeps the spawn point on the gnome each frame while the gnome exists.
        if (gnome != null)
            pointGnomeSpawn.position = gnome.transform.position;
    }

    private void OnChangeStateItem(StateItem previousState, StateItem currentState)
    {
        if (currentState == StateItem.inEnemy)
        {
            item.OnChangeState -= OnChangeStateItem;
            gnome.OnChange -= Gnome_OnChangeState;                  // провал сообщается один раз

            Destroy(gnome.gameObject);
            Destroy(item.gameObject);

            ReturnControll(false);
        }
    }

    private void OnDeathGnome()
    {
        gnome.OnExit -= OnDeathGnome;

        // Only the candy is destroyed here; the gnome object is left alone.
        Destroy(item.gameObject);

        ReturnControll(true);
    }

    protected override void ReturnControll(bool success)
    {
        base.ReturnControll(success);
        Item.dragableItems = true;

        foreach (var t in arrCandys)
        {
            t.gameObject.SetActive(true);
            t.transform.position -= Vector3.forward * 999;
        }
    }

}
