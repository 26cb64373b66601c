using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Torvalio.Geometry;

/// <summary>
/// Each subdivision pass inserts one sideways-displaced point between every adjacent pair, giving a
/// jagged bolt.
/// </summary>
public class RealisticElectrosity : BaseElectro {

	public float radiusGizmoSphere = 0.1f;

	[Range(0,5)]
	public int accuracyIteracy = 2;

	public Vector2 rangeCoeffLowDistaceForDevision = new Vector2(0.1f, 0.2f);

	int previewAccuracyIteracy;

	#region Events changes
	protected override void DetectEventsChangeVarables() {
		base.DetectEventsChangeVarables ();
		if (accuracyIteracy != previewAccuracyIteracy) {
			E_ChangeAccuracyIteracy ();
			previewAccuracyIteracy = accuracyIteracy;
		}
	}
	#endregion

	protected override void CalculatePathElectro() {		
		pointsPatchLine = CalculateNewRandomPath ();
	}
	
	#region Algorithm
	protected Vector3[] CalculateNewRandomPath() {
		// There are accuracyIteracy + 1 passes in total, and n points become 2n - 1 per pass. Two
		// main points with accuracyIteracy 2 give 2, 3, 5, 9.
		List<Vector3> buffFullPath = new List<Vector3> ();	

		// First step... make first devision path
		buffFullPath.AddRange(CalculateDevisionPath(UnityEngine.Random.Range(rangeCoeffLowDistaceForDevision.x, rangeCoeffLowDistaceForDevision.y), mainPoints));				

		// ... Second step... make line more twisted
		// Divide the path as many times as it was specified in the accuracyIteracy
		for (int i = 0; i < accuracyIteracy; i++) {
			DevisionPath (buffFullPath);
		}	

		return buffFullPath.ToArray (); // return array points of path. We use then for make line path in LineRenderer
	}
		
	private void DevisionPath(List<Vector3> sourePatch) {				
		// A snapshot is taken first because the same list is cleared and refilled from it.
		Vector3[] previousPath = sourePatch.ToArray();
		sourePatch.Clear ();

		sourePatch.AddRange (CalculateDevisionPath (UnityEngine.Random.Range (rangeCoeffLowDistaceForDevision.x, rangeCoeffLowDistaceForDevision.y), previousPath));
	}
		   
	/// <summary>
	/// Empty input yields an empty array, and a single point is returned unchanged.
	/// </summary>
	public static Vector3[] CalculateDevisionPath(float _coeffLowDistaceForDevision, params Vector3[] sourceArrayPoint) {
		
		List<Vector3> buffFullPath = new List<Vector3> ();
		for (int i = 0; i < sourceArrayPoint.Length; i++) {
			if (i != sourceArrayPoint.Length - 1) { // | пока не дойдем до последней точки)
				buffFullPath.Add (sourceArrayPoint [i]);

				// Calculate point for new point in path
				float nDistance = Vector3.Distance (sourceArrayPoint [i], sourceArrayPoint [i + 1]);

				var midlePoint = GeometryMetods.CalculateMidlePoint (sourceArrayPoint [i], sourceArrayPoint [i + 1]);

				// The offset scales with segment length, and one coefficient is shared by all
				// segments of a pass. A length of 10 with a coefficient of 0.15 gives an offset of
				// 1.5.
				float buffDistance = nDistance * _coeffLowDistaceForDevision;

				Vector3 direction = sourceArrayPoint [i + 1] - sourceArrayPoint [i];

				Vector3 pointExtrude = GeometryMetods.ReplaceToPendicular (direction, buffDistance, midlePoint);

				buffFullPath.Add (pointExtrude);

			} else {
				// Save last point in path
				buffFullPath.Add (sourceArrayPoint[i]);
			}	
		}
		return buffFullPath.ToArray ();
	}
	#endregion

	protected virtual void E_ChangeAccuracyIteracy() {

	}
}
