/*
 * Runs a tutorial in which gnomes must be stopped before they take a candy. Start hides every
 * candy already in the scene, turns on infinite energy and limits weapons. It then spawns one
 * candy item and one gnome per spawn point and listens to each gnome. If every gnome exits, the
 * setup is undone and control returns with success. If any gnome reaches MoveWithCandy, the gnomes
 * and the item are destroyed and control returns with failure.
 */
using Torvalio.RegistrGameObjects;
using UnityEngine;

public class Tutorial_5_ElectroToGnome : TutorialController
{
    [SerializeField]
    private Transform[] pointGnomeSpawn;

    [SerializeField]
    private Transform pointCandySpawn;

    private System.Collections.Generic.List<GnomeHumanoidAbstract> gnomes;

    private Item item;

    private int countDeathGnome;

    private Candy[] arrCandys;

    public int CountDeathGnome
    {
        get
        {
            return countDeathGnome;
        }

        set
        {
            // Compared with the list size before the value is stored, so the branch runs on the
            // increment that equals it; with three spawn points, the third exit triggers it.
            if (value == gnomes.Count)
            {
                EnergyManager.i.DisableInfiniteEnergy();
                WeaponsManager.i.EnableSomeWeapons();
                ReturnControll(true);
                for (int i = 0; i < arrCandys.Length; i++)
                {
                    arrCandys[i].gameObject.SetActive(true);
                    // Moves each candy back by the same 999 units the hide in Start added,
                    // restoring its position.
                    arrCandys[i].transform.position -= Vector3.forward * 999;
                }
            }
            countDeathGnome = value;
        }
    }

    protected override void Start()
    {
        base.Start();

        arrCandys = GameObject.FindObjectsOfType<Candy>();
        for (int i = 0; i < arrCandys.Length; i++)
        {
            arrCandys[i].gameObject.SetActive(false);
            // Besides being deactivated, each candy is pushed 999 units along forward; each
            // restore subtracts the same offset.
            arrCandys[i].transform.position += Vector3.forward * 999;
        }

        EnergyManager.i.EnableInfiniteEnergy();
        WeaponsManager.i.DisableSomeWeapons(TypeWeaponsOfPlayer.StunWeapon);
        GameObject itemObj = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Candy, this.pointCandySpawn.position, Quaternion.identity);
        this.item = itemObj.GetComponent<Item>();

        this.gnomes = new System.Collections.Generic.List<GnomeHumanoidAbstract>();

        for (int i = 0; i < this.pointGnomeSpawn.Length; i++)
        {
            GameObject gnomeObj = BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, this.pointGnomeSpawn[i].position, Quaternion.identity);
            GnomeHumanoidAbstract gnome = gnomeObj.GetComponent<GnomeHumanoidAbstract>();
            gnomes.Add(gnome);
            gnome.OnExit += OnDeathGnome;
            gnome.OnChange += this.Gnome_OnChangeState;
        }
    }

    private void Gnome_OnChangeState(int state)
    {
        GnomeState stateGnome = (GnomeState) state;

        if (stateGnome == GnomeState.MoveWithCandy)
        {
            for (int i = 0; i < arrCandys.Length; i++)
            {
                arrCandys[i].gameObject.SetActive(true);
                arrCandys[i].transform.position -= Vector3.forward * 999;
            }

            for (int i = 0; i < gnomes.Count; i++)
            {
                if (gnomes[i] != null)
                {
                    gnomes[i].OnExit -= this.OnDeathGnome;
                    gnomes[i].OnChange -= this.Gnome_OnChangeState;

                    // Handlers are removed before Destroy, and the null check skips gnomes already
                    // destroyed, which Unity reports as null.
                    GameObject.Destroy(gnomes[i].gameObject);
                }
            }

            Destroy(item.gameObject);



            WeaponsManager.i.EnableSomeWeapons();
            EnergyManager.i.DisableInfiniteEnergy();
            base.ReturnControll(false);
        }
    }

    private void OnDeathGnome()
    {
        this.CountDeathGnome++;
    }

    protected override void Update()
    {
        base.Update();
        // Keeps each spawn point on its gnome's position; the indices match because gnomes were
        // added in spawn point order.
        for (int i = 0; i < gnomes.Count; i++)
        {
            if (gnomes[i] != null)
            {
                pointGnomeSpawn[i].position = gnomes[i].transform.position;
            }
        }
    }
}
