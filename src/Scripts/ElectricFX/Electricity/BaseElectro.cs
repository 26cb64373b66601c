/*
 * Draws an electric arc with a LineRenderer through mainPoints, with an optional point light at
 * the midpoint of each pair of neighbouring points. Subclasses supply the path by overriding
 * CalculatePathElectro to fill pointsPatchLine. The timer's OnAction event is wired to
 * UpdateState, which moves the lights and rebuilds the path. Each Update ticks that timer,
 * compares inspector fields with their preview copies to call the matching OnChange handler, then
 * copies pointsPatchLine into the renderer. The I_Path setters only replace mainPoints, and the
 * polling and timer carry the change into the line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Torvalio.Geometry;

public class BaseElectro : MonoBehaviour, I_Path {

	[SerializeField]
	protected bool drawGizmos;	

	[SerializeField]
	private TimeInitiatorAction timeInitiatorAction = new TimeInitiatorAction();

	#region Params
	[SerializeField]
	protected Vector2 rangeWidth = new Vector2(0.01f, 0.02f);

	[SerializeField]
	protected Color сolor = new Color32(0, 181, 255, 255);

	[SerializeField]
	private bool onLight = true;

	[SerializeField]
	protected Vector2 rangelightIntesity = new Vector2(1, 3);
	[SerializeField]
	private Vector2 rangeRangeLight = new Vector2(10, 30);

	[SerializeField]
	protected Material material;

	[SerializeField]
	protected bool useCashPath;

	// Path helpers
	[SerializeField]
	protected Vector3[] mainPoints = new Vector3[2];

	/// <summary>
	/// Holds one light per segment, so its length should be mainPoints.Length - 1; UpdateState
	/// rebuilds the array whenever the length differs.
	/// </summary>
	private Light[] lights = new Light[0];

	protected Vector3[] pointsPatchLine = new Vector3[0];
	protected Vector3[] replaceVectors = new Vector3[0];

	protected LineRenderer lineRenderer;
	protected Transform _transform;

	/// <summary>
	/// Values seen at the last check, so DetectEventsChangeVarables reacts only when an inspector
	/// value actually changes.
	/// </summary>
	Vector2 previewRangeWidth = new Vector2();
	Color previewColor = Color.black;	

	Vector2 previewRangelightIntesity = Vector2.zero;
	Vector2 previewRangeRangeLight = Vector2.zero;

	int previewCountMainPoints;
	bool previewOnLight;
	Material previewMaterial;	

	#endregion

	#region Events manager

	protected virtual void OnEnable() {		
		// Subscribing here and unsubscribing in OnDisable stops UpdateState from being added twice
		// across disable and enable cycles.
		timeInitiatorAction.OnAction += UpdateState;
		// The path is built before ApplySettingToLine, so on enable the renderer gets current
		// vertices.
		CalculatePathElectro ();
		DetectEventsChangeVarables ();
		ApplySettingToLine ();
		lineRenderer.enabled = true;
	}

	protected virtual void OnDisable() {	
		timeInitiatorAction.OnAction -= UpdateState;
		lineRenderer.enabled = false;
	}

	#endregion

	#region Monobehaviour Methods
	// Use this for initialization
	protected virtual void Awake() {
		_transform = transform;
		// Must run first, because OnChangeRangeWidth, OnChangeColor and the later OnEnable all use
		// lineRenderer.
		ReConstruction ();
		// Previews are seeded with the current values so the first Update sees no change; width
		// and color are instead pushed once below.
		previewCountMainPoints = mainPoints.Length;
		// Params
		previewRangeWidth = rangeWidth;
		previewColor = сolor;
		previewOnLight = onLight;
		previewRangelightIntesity = rangelightIntesity;
		previewRangeRangeLight = rangeRangeLight;
		previewMaterial = material;
		OnChangeRangeWidth ();
		OnChangeColor ();
	}
		
	protected virtual void Update() {
		timeInitiatorAction.Update ();
		DetectEventsChangeVarables ();
		ApplySettingToLine ();
	}
	#endregion
	// Утилиты
	void CorrectPath() {
		// Shifts each offset in replaceVectors by the first main point, so the path is laid out
		// relative to mainPoints[0].
		pointsPatchLine = (from a in replaceVectors
						 select mainPoints [0] + a).ToArray ();
	}

	protected virtual void DetectEventsChangeVarables() {
		// Each handler runs before its preview is updated, and it reads the new field value.
		if (mainPoints.Length != previewCountMainPoints) {
			OnChangeCountMainPoints ();
			previewCountMainPoints = mainPoints.Length;
		}
		if (rangeWidth != previewRangeWidth) {
			OnChangeRangeWidth ();
			previewRangeWidth = rangeWidth;
		}
		if (!сolor.Equals (previewColor)) {
			OnChangeColor ();
			previewColor = сolor;
		}
		if (onLight != previewOnLight) {
			OnChangeOnLight ();
			previewOnLight = onLight;
		}
		if (rangelightIntesity != previewRangelightIntesity) {
			OnChangeRangelightIntesity ();
			previewRangelightIntesity = rangelightIntesity;
		}
		if (rangeRangeLight != previewRangeRangeLight) {
			OnChangeRangeRangeLight ();
			previewRangeRangeLight = rangeRangeLight;
		}
		if (material != previewMaterial) {
			OnChangeMaterial ();
			previewMaterial = material;
		}
	}

	public void UpdateState() {
		if (onLight) {
			// The lights are rebuilt when lights is null after DestroyLights, or when adding or
			// removing points has made its length stale. Two points give one light at their
			// midpoint.
			if (lights == null || lights.Length != mainPoints.Length - 1) ReInstanceLight ();
			for (int i = 0; i < mainPoints.Length - 1; i++) {
				lights [i].transform.position = GeometryMetods.CalculateMidlePoint (mainPoints[i], mainPoints [i + 1]);
			}
		}
		CalculatePathElectro ();
	}

	public void ReConstruction() {

		// Adds a LineRenderer when the object has none, so lineRenderer is always assigned after
		// this call.
		if (!GetComponent<LineRenderer> ()) {			
			gameObject.AddComponent<LineRenderer> ();
		}
		
		lineRenderer = GetComponent<LineRenderer> ();
		if (material != null) {
			lineRenderer.material = material;
		} else {
			// With no material assigned, a new material is made from a particle shader looked up
			// by name.
			lineRenderer.material = new Material (Shader.Find ("Particles/~Additive-Multiply"));
		}
	}
	
	protected virtual void OnDrawGizmosSelected() {
		if (drawGizmos) {
			Gizmos.color = Color.green;
			for (int i = 0; i < pointsPatchLine.Length - 1; i++) {
				if (i != pointsPatchLine.Length - 1) {
					Gizmos.DrawLine (pointsPatchLine [i], pointsPatchLine [i + 1]);		
				}
			}
			Gizmos.color = Color.blue;
			for (int i = 0; i < pointsPatchLine.Length; i++) {
				Gizmos.DrawSphere (pointsPatchLine [i], 0.1f);		
			}

			Gizmos.color = Color.red;
			for (int i = 0; i < pointsPatchLine.Length; i++) {
				Gizmos.DrawSphere (pointsPatchLine [i], 0.2f);		
			}
		}
	}
	
	/// <summary>
	/// Empty here; a subclass must override it to fill pointsPatchLine, or the drawn path never
	/// changes.
	/// </summary>
	protected virtual void CalculatePathElectro() {
		
	}
	
	protected virtual void ApplySettingToLine() {
		// The vertex count is set from the path length first, so every SetPosition index below is
		// in range.
		lineRenderer.SetVertexCount(pointsPatchLine.Length);
		for (int i = 0; i < pointsPatchLine.Length; i++) {
			lineRenderer.SetPosition (i, pointsPatchLine[i]);
		}
	}

	public void ReInstanceLight(){
		// Lights are destroyed and recreated rather than resized, so the array always matches the
		// current segment count.
		DestroyLights ();
		CreateLights ();
	}

	private void CreateLights(){
		// With zero points, Length - 1 would be a negative array size.
		if (mainPoints.Length < 1) {
			return;
		}

		lights = new Light[mainPoints.Length - 1];
		for (int i = 0; i < mainPoints.Length - 1; i++) {
			GameObject sphere = new GameObject ("light " + i);
			sphere.transform.position = GeometryMetods.CalculateMidlePoint (mainPoints[i], mainPoints [i + 1]);
			sphere.transform.parent = gameObject.transform;
			lights [i] = sphere.AddComponent<Light> ();
		}
		// New lights get a random intensity and range within the configured ranges.
		OnChangeRangelightIntesity ();
		OnChangeRangeRangeLight ();
	}

	private void DestroyLights() {
		if (lights == null) {
			return;
		}

		for (int i = 0; i < lights.Length; i++) {
			// Destroy is for play mode; outside it Unity requires DestroyImmediate.
			if (Application.isPlaying) {
				Destroy (lights [i].gameObject);
			} else {
				DestroyImmediate (lights[i].gameObject);
			}
		}
		// Null means no lights exist, and UpdateState and OnChangeOnLight test for it.
		lights = null;
	}

	protected virtual void OnChangeCountMainPoints() {
		// Fewer than two points leave no segment, so the line is emptied and the lights are
		// removed.
		if (mainPoints.Length < 2) {
			lineRenderer.SetVertexCount (0);
			DestroyLights ();
		} else {	
			if (onLight) {					
				ReInstanceLight ();
			}
		}
	}

	protected virtual void OnChangeRangeWidth() {
		// One random width is drawn per change and used at both ends, so width never varies along
		// the line; a range of (0.01, 0.02) might give 0.013 at both ends.
		float nWidth = Random.Range (rangeWidth.x, rangeWidth.y);
		lineRenderer.SetWidth (nWidth, nWidth);
	}

	protected virtual void OnChangeColor() {
		lineRenderer.SetColors(сolor, сolor);
	}
		
	protected virtual void OnChangeOnLight() {
		
		if (onLight) {
			if (lights == null) {
				CreateLights ();
			}
		} else {
			if (lights != null) {
				DestroyLights ();
			}
		}			
		OnChangeRangelightIntesity ();
		OnChangeRangeRangeLight ();
	}

	protected virtual void OnChangeRangelightIntesity() {
		for (int i = 0; lights != null && i < lights.Length; i++) {
			// Each light draws its own value, so the lights differ from one another.
			lights [i].intensity = Random.Range (rangelightIntesity.x, rangelightIntesity.y);
		}
	}
	protected virtual void OnChangeRangeRangeLight() {
		for (int i = 0; lights != null && i < lights.Length; i++) {
			lights [i].range = Random.Range (rangeRangeLight.x, rangeRangeLight.y);
		}
	}
	protected virtual void OnChangeMaterial(){
		lineRenderer.material = material;
	}

	// IPathPoints Implemetns
	public void SetPoints(params Vector3[] nPoints) {
		// Stores the caller's array itself. The path and lights catch up on the next change check
		// or UpdateState.
		mainPoints = nPoints;
	}

	public void SetPoints(List<Vector3> nPoints) {
		mainPoints = nPoints.ToArray();
	}

	public void AddPoints(params Vector3[] nPoints) {	
		// Builds a new array of the old points followed by the new ones, and the next change check
		// picks up the new count.
		List<Vector3> nMainPoints = new List<Vector3>();
		nMainPoints.AddRange(mainPoints);
		nMainPoints.AddRange (nPoints);
		mainPoints = nMainPoints.ToArray();
	}

	public void AddPoints(List<Vector3> nPoints) {
		List<Vector3> nMainPoints = new List<Vector3>(); ;
		nMainPoints.AddRange(mainPoints);
		nMainPoints.AddRange (nPoints);
		mainPoints = nMainPoints.ToArray();
	}

	public Vector3[] GetPoints() {
		return mainPoints;
	}

	public Vector3[] GetPointsPathLines() {
		// Returns a copy, so callers cannot alter the rendered path, whereas GetPoints returns
		// mainPoints itself.
		Vector3[] buffer = new Vector3[pointsPatchLine.Length];
		for (int i = 0; i < pointsPatchLine.Length; i++) {				
			buffer [i] = pointsPatchLine [i];
		}
		return buffer;
	}

	public void Clear() {
		// With zero points the next change check empties the line and destroys the lights.
		mainPoints = new Vector3[0];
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
