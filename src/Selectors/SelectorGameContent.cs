/*
 * Selectors return a content type as a boxed enum value. SelectorGameContent casts a stored
 * integer to the enum that matches the chosen content category, and falls back to the gnome enemy
 * enum for any category not listed.
 */
using UnityEngine;

public abstract class SelectorBase : MonoBehaviour {
	public abstract object GetTypeContent();
}

public class SelectorGameContent : SelectorBase {

	[HideInInspector]
	public TypeGameContent typeContent;
	[HideInInspector]
	public int selectedType;

	object selectedTypeAsObject {
		get {
			switch(typeContent) {
				case TypeGameContent.GnomeEnemy:
					// For example, selectedType 2 with category Item returns (TypeBehaviourItem)2,
					// boxed as object.
					return (TypeBehaviourGnomes)selectedType;
				case TypeGameContent.Item:
					return (TypeBehaviourItem)selectedType;
				case TypeGameContent.Jelly:
					return (TypeBehaviourJelly)selectedType;
				case TypeGameContent.Mechanism:
					return (TypeBehaviourMechanism)selectedType;
				case TypeGameContent.Fx:
					return (TypeParticleSystem)selectedType;
				case TypeGameContent.Boss:
					return (TypeBehaviourBoss)selectedType;
			}
			return (TypeBehaviourGnomes)selectedType;
		}
		set {

		}
	}

	public override object GetTypeContent ()
	{
		return selectedTypeAsObject;
	}
}
