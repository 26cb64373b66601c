/*
 * Animates the software cursor, showing the next of textures on each Fixed_Update and looping
 * after the last.
 */
using UnityEngine;

public class CursorTest : MonoBehaviourFixUpdate
{
		public Texture2D[] textures;
		public Vector2 hotSpot;
		/// <summary>
		/// Starts at -1 so the first tick shows textures[0].
		/// </summary>
		int indexFrame = -1;

		protected override void Fixed_Update ()
		{
			if (textures.Length > 0) {
				indexFrame++;
				if (indexFrame == textures.Length)
					indexFrame = 0;
				Texture2D texture = textures [indexFrame];
				Cursor.SetCursor (texture, hotSpot, CursorMode.ForceSoftware);
				
			}
		}
}
