/*
 * An EventTrigger subclass that adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIButtonOnScrollRect : EventTrigger
{
}
