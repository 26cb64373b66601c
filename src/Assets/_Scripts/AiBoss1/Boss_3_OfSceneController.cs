/*
 * Runs a boss made only of spawned invisible-painter gnomes. It spawns one at random game-time
 * intervals, speeds each new gnome up by the current Progress, and counts consecutive failed gnome
 * actions. Progress is that count divided by maxCount, and the controller destroys itself once the
 * count reaches maxCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_3_OfSceneController : BossOfSceneControllerBase
{
    [Tooltip("Предел неудач гномов - указывает на то сколько раз игроку нужно прервать бросок краски что бы пройти босса")]

    [SerializeField] int maxCount = 6;
    int countKilledGnomes;
    int CountKilledGnomes
    {
        get { return countKilledGnomes; }
        set
        {
            // Progress is updated before the limit check; e.g. with maxCount 6, five failures give
            // 5/6, and a sixth gives 1 and destroys this object, which also ends the spawn loop.
            Progress = value / (float)maxCount;
            countKilledGnomes = value;
            if (countKilledGnomes >= maxCount)
            {
                Destroy(gameObject);
            }
        }
    }

    [Tooltip("Ускорение действия гнома - максимальный процент повышения скорости броска краски, значение 100 ускорит действие в 2 раза")]

    [SerializeField] float maxPercentSpeedUp = 100;
    [SerializeField] float minDeleySpawn = 3;
    [SerializeField] float maxDeleySpawn = 10;
    IEnumerator Start()
    {
        while (true)
        {
            MakeGnome();
            float deley = Random.Range(minDeleySpawn, maxDeleySpawn);
            yield return new MyYield(deley, TypeTime.GameTime);
        }
    }
    void MakeGnome()
    {
        GameObject objGnome = BuilderFromResources.MakePrefabByType<TypeBehaviourGnomes>(TypeBehaviourGnomes.Gnome_Invisable_Painter,0);
        GnomeInvisablePaiter gnome = objGnome.GetComponent<GnomeInvisablePaiter>();
        // e.g. maxPercentSpeedUp 100 and Progress 0.5 give a factor of 1.5.
        float percentSpeedUp = 1 + (maxPercentSpeedUp / 100) * Progress;
        gnome.ModTimeAction(percentSpeedUp);
        gnome.OnCompleteAction += OnCompleteGnomeAction;
    }

    void OnCompleteGnomeAction(bool success)
    {
        // A success resets the streak and Progress to 0, so only uninterrupted failures advance
        // the boss.
        if (!success)
        {
            CountKilledGnomes++;
        }
        else CountKilledGnomes = 0;
    }

    float progress;
    public override float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            progress = value;
        }
    }
}
