/*
 * Declares a component whose Update runs each frame but does nothing.
 */
using UnityEngine;
using Torvalio.RegistrGameObjects;

public class ConstShokAll : MonoBehaviour
{
		void Update ()
		{
			
		}
}
