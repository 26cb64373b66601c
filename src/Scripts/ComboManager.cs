/*
 * Tracks a rage value that decays over time and grows through AddRage, maps it to a combo level
 * from 1 to 5, and broadcasts level changes through a static event. Each frame the rage ratio also
 * drives a progress bar and, if one is present, a color.
 */
using UnityEngine;
using System;

public class ComboManager : MonoBehaviour 
{
    
    public static ComboManager i;
    public float maxRage = 100;
    public int maxStateRage = 5;
    public Color colorMinRage;
    public Color colorMaxRage;
    public float speedReduceRage = 5f;
    private float currentRage;
    private int levelCombo = 1;
    public MonoBehaviour sourceIProgress;
    private IProgress iProgressBar;
    private IColor iColor;
    
    public static event Action<int> OnChangeLevelComboEvent;

    public float CurrentRage
    {
        get
        {
            return currentRage;
        }

        set
        {

            currentRage = value;
            // The level is 1 plus the clamped product, truncated: a rage of 50 out of 100 with
            // maxStateRage 5 gives 2.5, so level 3. The clamp caps the level at 5 whatever
            // maxStateRage is.
            float result = 1 + Mathf.Clamp(coeffCurrentRage * maxStateRage, 0, 4);
            LevelCombo = (int)result;
        }
    }

    public float coeffCurrentRage
    {
        get 
        {
            if (CurrentRage > 0)
            {
                return CurrentRage / maxRage;
            }
            else
            {
                return 0;
            }
        }
    }

    public int LevelCombo
    {
        get
        {
            return levelCombo;
        }

        set
        {
            if (levelCombo != value)
            {
                // Listeners get the new level before the field is updated, so reading LevelCombo
                // inside a handler still returns the old level.
                OnChangeLevelCombo(levelCombo, value);
                levelCombo = value;
            }
        }
    }

    private void OnChangeLevelCombo(int previeVal, int currentVal)
    {
        if (OnChangeLevelComboEvent != null)
            OnChangeLevelComboEvent(currentVal);
    }

    private void Awake()
    {
        i = this;
        iProgressBar = sourceIProgress as IProgress;
        iColor = sourceIProgress as IColor;
    }

    private void Update()
    {
        CurrentRage -= speedReduceRage * PauseManager.deltaTime;
        CurrentRage = Mathf.Clamp(CurrentRage, 0, maxRage);

        // sourceIProgress must implement IProgress, because this line has no null check; IColor is
        // optional.
        iProgressBar.Progress = coeffCurrentRage;

        if(iColor != null)
        iColor.Color = Color.Lerp(colorMinRage, colorMaxRage, coeffCurrentRage);
    }

    public void AddRage(float val)
    {
        CurrentRage += val;
        CurrentRage = Mathf.Clamp(CurrentRage, 0, maxRage);
    }
}
