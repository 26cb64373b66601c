/*
 * Drives an Animator from a UI Toggle. The toggle's current state fires the enable or disable
 * trigger once at Start. Every later value change fires it again through a listener added while
 * the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnimByToggleState : MonoBehaviour
{
    [SerializeField] Animator anim;

    [SerializeField] Toggle toggle;


    [SerializeField] string triggerEnable = "Enable";
    [SerializeField] string triggerDisable = "Disable";

    private void Awake()
    {
        // Uses a Toggle on the same GameObject when none is assigned in the inspector.
        if (toggle == null)
            toggle = GetComponent<Toggle>();
    }

    private void Start()
    {
        OnChangeValueToggle(toggle.isOn);
    }

    private void OnEnable()
    {
        UnityAction<bool> action = delegate (bool isOn)
        {
            OnChangeValueToggle(isOn);
        };
        toggle.onValueChanged.AddListener(action);
    }

    private void OnDisable()
    {
        // Clears every listener on the toggle's event, not only the one added in OnEnable, because
        // that delegate is not kept.
        toggle.onValueChanged.RemoveAllListeners();
     

    }

    void OnChangeValueToggle(bool isOn)
    {
        if (isOn)
            anim.SetTrigger(triggerEnable);
        else
            anim.SetTrigger(triggerDisable);
    }
}
