/*
 * Feeds one point route to several RealisticElectrosity lines so that they all arc along the same
 * path. Points come either from Transforms, whose positions are read each time ApplyPathToLine
 * runs, or from plain Vector3s. The Vector3 setters and adders empty the Transform array so that
 * ApplyPathToLine takes the Vector3 branch. Every setter and adder ends by calling
 * ApplyPathToLine. Enabling or disabling this component does the same to every line.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ElectricityLineGroup : MonoBehaviour, I_Path {

	public bool drawGizmos;

	/// <summary>
	/// Not serialized; in Transform mode it is overwritten with the Transforms' positions.
	/// </summary>
	protected Vector3[] mainPoints = new Vector3[2];
	[SerializeField]
	private Transform[] pointsTransform = new Transform[0];

	[SerializeField]
	private RealisticElectrosity[] lines;

	protected virtual void Awake() {
		// With no Transforms, ApplyPathToLine below sends the lines the default two zero vectors.
		if (pointsTransform.Length > 1) {			
			SetPoints (pointsTransform);
		}
		ApplyPathToLine ();
	}

	void OnEnable() {
		for (int i = 0; i < lines.Length; i++) {
			lines [i].enabled = true;
		}
	}
	public void OnDisable() {
		for (int i = 0; i < lines.Length; i++) {
			lines [i].enabled = false;
		}
	}

	protected virtual void OnDrawGizmos() {
		Gizmos.color = Color.red;
		foreach (var p in mainPoints) {
			Gizmos.DrawSphere (p, 0.1f);
		}
		for (int i = 0; i < pointsTransform.Length; i++) {
			Gizmos.DrawIcon (pointsTransform [i].position, "lightning-icon.png");
		}
	}

	protected void ApplyPathToLine() {	
		if (pointsTransform.Length > 0) {
			// Transform
			mainPoints = (from a in pointsTransform select a.position).ToArray ();
			foreach (RealisticElectrosity l in lines) {
				l.SetPoints (
					(from a in pointsTransform
					 select a.position).ToArray()
				);
			}
		} else {
			// Vector 3
			foreach (RealisticElectrosity l in lines) {
				l.SetPoints (
					mainPoints
				);
			}
		}
	}
		

	private bool TestNullReferenceTransform() {
		foreach (Transform t in pointsTransform) {
			if (t == null) {
				return true;
			}
		}
		return false;
	}
		
	/// <summary>
	/// Keeps the non-null Transforms in their original order.
	/// </summary>
	private Transform[] ReCalculateArrayTransform() {
		List<Transform> reArray = new List<Transform> ();
		foreach (Transform t in pointsTransform) {
			if (t != null) {
				reArray.Add (t);
			}
		}
		return reArray.ToArray ();
	}

	public void SetPoints(params Vector3[] nPoints) {
		// Emptying the Transform array sends ApplyPathToLine into the Vector3 branch.
		pointsTransform = new Transform[0];
		mainPoints = nPoints;
		ApplyPathToLine ();
	}
		
	public void SetPoints(params Transform[] nPoints) {		
		pointsTransform = nPoints;
		ApplyPathToLine ();
	}

	public void SetPoints(List<Vector3> nPoints) {
		pointsTransform = new Transform[0];
		mainPoints = nPoints.ToArray();
		ApplyPathToLine ();
	}

	public void SetPoints(List<Transform> nPoints) {
		pointsTransform = nPoints.ToArray();
		ApplyPathToLine ();
	}

	public void AddPoints(params Vector3[] nPoints) {
		pointsTransform = new Transform[0];
		List<Vector3> nMainPoints = new List<Vector3>();
		nMainPoints.AddRange(mainPoints);
		nMainPoints.AddRange (nPoints);
		mainPoints = nMainPoints.ToArray();
		ApplyPathToLine ();
	}

	public void AddPoints(List<Vector3> nPoints) {
		pointsTransform = new Transform[0];
		List<Vector3> nMainPoints = new List<Vector3>(); ;
		nMainPoints.AddRange(mainPoints);
		nMainPoints.AddRange (nPoints);
		mainPoints = nMainPoints.ToArray();
		ApplyPathToLine ();
	}

	/// <summary>
	/// Stays in Transform mode and appends to the existing Transforms, whereas the Vector3 adders
	/// drop the Transforms and append to mainPoints.
	/// </summary>
	public void AddPoints(params Transform[] nPoints) {
		List<Transform> nMainPoints = new List<Transform>(); 
		nMainPoints.AddRange(pointsTransform);
		nMainPoints.AddRange (nPoints);
		pointsTransform = nMainPoints.ToArray();
		ApplyPathToLine ();
	}

	public void AddPoints(List<Transform> nPoints) {
		List<Transform> nMainPoints = new List<Transform>(); 
		nMainPoints.AddRange(pointsTransform);
		nMainPoints.AddRange (nPoints);
		pointsTransform = nMainPoints.ToArray();
		ApplyPathToLine ();
	}

	public Vector3[] GetPoints() {
		return mainPoints;
	}

	public void Clear() {
		mainPoints = new Vector3[0];
		pointsTransform = new Transform[0];
		// Each line also clears its own points, because it holds a separate array.
		foreach (RealisticElectrosity l in lines) {
			l.Clear ();
		}
	}

	public Vector3[] PointsPath {
		get {
			return mainPoints;
		}

		set {
			SetPoints (value);
		}
	}
}
