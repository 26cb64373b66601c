/*
 * Extends ScrollRect so horizontal scrolling settles on evenly spaced child positions. When a drag
 * ends, a coroutine waits until inertial velocity drops to minVelocity. It then stops the motion,
 * lerps horizontalNormalizedPosition to the nearest snap and raises OnStartSelectElement with that
 * snap's index. SelectContent, MoveLeft and MoveRight start the same lerp from code, and a new
 * drag cancels any running coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using Torvalio.Geometry;

public class ScrollRectSnap : ScrollRect {


	#region Consts

	private const float minVelocity = 50f;

	private const float timeSmothingSnap = 0.2f;

	#endregion





	#region  Vars

	private List<float> snaps = new List<float>();

	public event Action<int> OnStartSelectElement;

	#endregion



	#region Start

	protected override void Start() {
		base.Start();
		UpdateSnaps();
	}

	#endregion


	#region Control

	public void SelectContent(int index) {
		UpdateSnaps();

		if (index<0 || index >= snaps.Count) {
			Debug.LogError("Невозможно прокрутить к месту так как место не существует");
			return;
		}

		float pos = snaps[index];

		StartCoroutine(ProgrammMovePos(pos));

	}

	public void MoveLeft () {
		int selectIndex = GetIndexNearestSnap(horizontalNormalizedPosition);
		if (selectIndex >0) {
			SelectContent(selectIndex-1);
		}
	}

	public void MoveRight () {
		int selectIndex = GetIndexNearestSnap(horizontalNormalizedPosition);
		if (selectIndex<snaps.Count-1) {
			SelectContent(selectIndex+1);
		}
	}

	#endregion


	#region Utils

	protected virtual int GetCountElements () {
		return content.transform.childCount;
	}

	private void UpdateSnaps () {
		snaps = new List<float>();

		int countElements = GetCountElements();

		// Snaps are normalized positions spaced 1/(n-1) apart. With 5 children they are 0, 0.25,
		// 0.5, 0.75 and 1, and a single child gives just 0.
		float oneElementLen = countElements > 1 ? 1f/(countElements - 1) : 0f;

		for (int i=0; i<countElements; i++) {
			snaps.Add(i * oneElementLen);
		}
	}

	#endregion



	#region Input

	public override void OnBeginDrag(PointerEventData eventData) {
		base.OnBeginDrag(eventData);
		// Cancels a running snap so it does not overwrite the user's drag.
		StopAllCoroutines();
	}

    public override void OnEndDrag(PointerEventData eventData) {
        base.OnEndDrag(eventData);
        StopAllCoroutines();
        StartCoroutine(ProgrammWaitLowVelocity());
    }

    #endregion



    #region Program

    private float FindNearestPosition (float targetPos) {
    	return snaps[GetIndexNearestSnap(targetPos)];
    }

    private int GetIndexNearestSnap  (float targetPos) {
    	// Ranks snaps by the Distance extension to targetPos, and IndexOf then returns the first
    	// snap equal to the closest value.
    	List<float> sortSnaps = snaps.OrderBy(a => a.Distance(targetPos)).ToList();
        return snaps.IndexOf(sortSnaps[0]);
    }

	private void StartSmoothngSnap () {
		UpdateSnaps();
		// Zeroes the ScrollRect's inertia so it does not keep moving the content against the lerp.
		StopMovement();
		float endPos = FindNearestPosition(horizontalNormalizedPosition);
		StartCoroutine(ProgrammMovePos(endPos));
		if (OnStartSelectElement != null) {
			OnStartSelectElement(GetIndexNearestSnap(horizontalNormalizedPosition));
		}

	}

	#endregion

	#region Corutines

	private IEnumerator ProgrammWaitLowVelocity () {
		while (velocity.magnitude > minVelocity) {
			yield return new WaitForEndOfFrame();
		}

		StartSmoothngSnap();
	}

	private IEnumerator ProgrammMovePos (float targetPos) {
		float timePassed = 0;
		float currentPos = horizontalNormalizedPosition;
		float mix = 0;

		while (mix < 1) {
			timePassed += Time.deltaTime;
			mix = timePassed / timeSmothingSnap;
			// Mathf.Lerp clamps mix to 1, so the last frame lands exactly on targetPos even when
			// timePassed overshoots the 0.2 s.
			horizontalNormalizedPosition = Mathf.Lerp(currentPos, targetPos, mix);
			yield return new WaitForEndOfFrame();
		}

	}

	#endregion



}
