using UnityEngine;

public class SelectorRandom : SelectorBase {

	[SerializeField]
	SelectorBase[] selectors;

	public override object GetTypeContent ()
	{
		int index = Random.Range(0, selectors.Length);
		return selectors[index].GetTypeContent();
	}
}
