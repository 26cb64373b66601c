/*
 * Base for wave spawners, holding prefabs, waves, spawn points and timing settings. It exposes
 * events for the start of the wave program and for each passed wave, which subclasses raise. Awake
 * stores the most recent instance in the static field i.
 */
using System;
using UnityEngine;

public abstract class BaseSpawnSystem : MonoBehaviour
{
    public static BaseSpawnSystem i;

    [SerializeField] protected GameObject[] prefabs;

    [Tooltip("Волны врагов - выполняются последовательно")]
    [SerializeField]
    public WaveForScene[] waves;

    [Tooltip("Ключевые точки для создания существ")]
    public Transform[] points;

    [Tooltip("Суммарное время всех волн(Чтение)")]
    [HideInInspector]
    public float timeAllWaves;
    public bool isCompleteSpawns;


    [Tooltip("Стартовая задержка")]
    public float timeStartDelay = 3;

    public event Action<int> onWavePassed;

    public virtual float coeffProgress { get; protected set; }

    protected virtual void Awake()
    {
        i = this;
    }

    public event Action OnWaveProgramStarted;
    /// <summary>
    /// Subclasses extend this method and call the base to raise OnWaveProgramStarted.
    /// </summary>
    public virtual void StartWaveProgramm()
    {   
        if (OnWaveProgramStarted != null)
            OnWaveProgramStarted();
    }



    protected void CallOnWavePassed(int indexWave)
    {
        if (onWavePassed != null)
            onWavePassed(indexWave);
    }

    [ContextMenu("GetPointsFromChildren")]
    protected void GetPointsFromChildren()
    {
        // Rebuilds points from the direct children in hierarchy order, replacing any previous
        // array.
        this.points = new Transform[transform.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = transform.GetChild(i);
        }
    }

    void OnDrawGizmos()
    {
        // Draws an editor icon at every spawn point, so points must hold no null entries.
        for (int i = 0; i < points.Length; i++)
        {
            Gizmos.DrawIcon(points[i].transform.position, "portal_Gizmo.psd", false);
        }
    }
}
