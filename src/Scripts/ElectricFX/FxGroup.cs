/*
 * Starts and stops a composite effect as one unit. The effect is made of particle systems, audio
 * sources, renderers, animators and other behaviours. Play and Stop drive the particle systems,
 * then SetEmission switches everything else on or off together and fires an animator trigger. The
 * arrays are filled in the inspector or by the FindAllParticleSystem context menu. Color reads and
 * writes the particles' start color unless constColor is set.
 */
using UnityEngine;
using System.Linq;

public class FxGroup : MonoBehaviour, IColor {
	[SerializeField]
	private bool constColor;
	[SerializeField]
	ParticleSystem[] fx;
	[SerializeField]
	Behaviour[] componentsOfWorkFx;

	[SerializeField]
	private Behaviour[] processes = new Behaviour[0];

	[SerializeField]
	AudioSource[] audios;

	[SerializeField]
	Renderer[] renders;
	public Color Color {
		get {
			// Reads only the first particle system; a null or empty array gives Color.clear.
			return (fx != null && fx.Length > 0) ? fx [0].startColor : Color.clear;
		}

		set {
			if(!constColor) {
				for (int i = 0; i < fx.Length; i++) {
					fx [i].startColor = value;
				}
			}
		}
	}

	[SerializeField]
	Animator[] animators;
	[SerializeField]
	private bool avtoResetScale;
	/// <summary>
	/// Captured in Awake and restored on every activation while avtoResetScale is set.
	/// </summary>
	Vector3 startingScale;

	private void Awake() {
		startingScale = transform.localScale;
	}

	bool isPlayningDebug;

	void Update() {
		isPlayningDebug = isPlayning ();
	}

	public void Play() {
		// A looping effect that is already playing is left alone, while a one-shot effect restarts
		// on every call.
		if (isPlayning () && IsLoop()) {
			return;
		}
		for (int i = 0; i < fx.Length; i++) {
			fx[i].Play();
		}	
		SetEmission(true);
	}
	public void Stop() {
		for (int i = 0; i < fx.Length; i++) {
			fx[i].Stop();
		}
		SetEmission(false);
	}

	public void SetEmission(bool active) {
		if (avtoResetScale && active) {
			transform.localScale = startingScale;
		}
		// Physic
		for (int i = 0; i < fx.Length; i++) {
            fx[i].enableEmission = active;
		}

		// Visual
		//FX
		if (componentsOfWorkFx != null) {
			for (int i = 0; i < componentsOfWorkFx.Length; i++) {
				componentsOfWorkFx [i].enabled = active;
			}
		}
		// Process
		if (processes != null) {
			for (int i = 0; i < processes.Length; i++) {
				processes [i].enabled = active;
			}
		}
		// Renderers
		if (renders != null) {
			for (int i = 0; i < renders.Length; i++) {
				renders [i].enabled = active;
			}
		}
		// Audio's
		if (audios != null) {
			for (int i = 0; i < audios.Length; i++) {
				if (active) {
					audios [i].Play ();
				} else {
					audios [i].Stop ();
				}
			}
		}			

		if (animators != null) {
			string nameTrigger = active ? triggerEnable : triggerDisable;
			SetTriggerAnimators (nameTrigger);
		}
	}

	[SerializeField]
	string triggerEnable = "Play";
	[SerializeField]
	string triggerDisable = "Stop";
	private void SetTriggerAnimators(string nameTrigger) {
		for (int i = 0; i < animators.Length; i++) {
			animators[i].SetTrigger (nameTrigger);
		}
	}
		
	public bool isPlayning() {		
		// Particles count when some system is playing and some system has emission on, which need
		// not be the same one. Animators count while the current state of layer 0 has a normalized
		// time below 1.
		bool particlesPlaying = fx.Any (a => a.isPlaying) && fx.Any(a => a.emission.enabled == true);
		bool animatorsPlaying = animators.Any (a => a.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
		bool processesEnabled = processes.Any (a => a.enabled == true);
		return particlesPlaying || animatorsPlaying || processesEnabled;
	}

	public bool IsLoop() {
		return fx.Any (a => a.loop == true);
	}
	
	public void SetFxShape(GameObject root) {

		// Запускаем поиск меша в компонентах MeshFilter и SkinnedMeshRenderer.
		Mesh mesh = null;

		MeshFilter mFilter = root.gameObject.GetComponentInChildren<MeshFilter>();
		if (mFilter != null) {
			// A MeshFilter wins; a SkinnedMeshRenderer under root is used only when none exists.
			mesh = mFilter.mesh;
		} else {
			SkinnedMeshRenderer sMeshRender = root.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			if (sMeshRender != null) {
				mesh = sMeshRender.sharedMesh;
			}
		}

		// With no mesh found, the particle shapes stay as they were.
		if (mesh != null) {

			foreach (ParticleSystem p in fx) {

				var shape = p.shape;

				shape.enabled = true;
				shape.shapeType = ParticleSystemShapeType.Mesh;
				shape.mesh = null;
				shape.mesh = mesh;
			}
		}
	}

	[ContextMenu("FindAllParticleSystem")]
	void FindAllParticleSystem() {
		fx = GetComponentsInChildren<ParticleSystem> ();
		audios = GetComponentsInChildren<AudioSource> ();
		renders = GetComponentsInChildren<Renderer> ();
		animators = GetComponentsInChildren<Animator> ();
		// Every MonoBehaviour in this hierarchy except this one becomes a behaviour that
		// SetEmission switches, including other scripts on this object.
		var buffer = GetComponentsInChildren<MonoBehaviour>().ToList();
		buffer.Remove (this);
		componentsOfWorkFx = buffer.ToArray (); 
	}
}
