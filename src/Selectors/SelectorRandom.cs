/*
 * Picks one child selector uniformly at random and returns that selector's content type.
 */
using UnityEngine;

public class SelectorRandom : SelectorBase {

	[SerializeField]
	SelectorBase[] selectors;

	public override object GetTypeContent ()
	{
		return selectors[Random.Range(0, selectors.Length)].GetTypeContent();
	}
}
