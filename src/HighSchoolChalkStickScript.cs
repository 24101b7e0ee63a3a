using UnityEngine;
using System.Collections;

/// <summary>
/// Chalk that leaves a particle trail while dragged, but only while its tip is inside the board
/// bounds. The particle count is capped, and going over the cap can complete Objective7.
/// </summary>
public class HighSchoolChalkStickScript : StageObjectScript {

	// This is what actually the point of contact is. But the prefab is drawn miter so we have to shift it a bit
	public Transform TipTran;

	// The particle prefab for rendering
	public GameObject ChalkPSPrefab;
	
	// We really should cache it to save time
	protected GameObject ChalkPSGO;
	protected ParticleSystem ChalkPS;
	
	// This is the object that handles the click and drag
	public GameObject dragger;
	protected DraggableObject dragScript;
	
	// The area we want to allow people to draw on
	protected float chalkBoardBoundLeft = -1.05f;
	protected float chalkBoardBoundRight = 0.935f;
	protected float chalkBoardBoundBottom = -0.25f;
	protected float chalkBoardBoundTop = 0.35f;
	/// <summary>
	/// Cap on live chalk particles. Raised to 5000 on iPad.
	/// </summary>
	private int chalkPSMax = 2000;
	
	// Is the chalk stick currently being dragged
	protected bool IsBeingDragged;
	
	// Where is the chalk stick
	protected Vector3 startingPos;
	protected Vector3 startingRot;
	public float tweenTime = 1.0f;
	
	protected override void Start () {
		base.Start();
		if (GameModel.screenRatio == ScreenRatio.iPad) {
			chalkPSMax = 5000;
		}
		if (GameModel.screenRatio == ScreenRatio.iPad) {
			chalkBoardBoundBottom = -0.6f;
			chalkBoardBoundTop = 0.03f;
		}
		startingPos = transform.localPosition;
		// z is forced to 1 so the return tween always ends on the same depth layer.
		startingPos.z = 1f;
		startingRot = new Vector3(0f, 0f, 90f);
		// Kinematic while resting. Physics is only enabled for the duration of a drag.
		rigidbody.isKinematic = true;
		
		if (dragger != null) {
			// get the drag script
			dragScript = dragger.GetComponent<DraggableObject>() as DraggableObject;
		}

		if (ChalkPSPrefab != null) {
			// get a cached copy of the chalk PS
			ChalkPSGO = Instantiate(ChalkPSPrefab) as GameObject;

			if (ChalkPSGO != null) {
				ChalkPSGO.transform.position = TipTran.position;
				ChalkPSGO.transform.parent = gameObject.transform;
				
				ChalkPS = ChalkPSGO.GetComponent<ParticleSystem>();
			}

			if (ChalkPS != null) {
				ChalkPS.enableEmission = false;
			}
		}
	}
	
	protected override void Update() {
		base.Update();

		// Polls the drag script each frame and turns its state changes into begin, moved and end
		// calls. dragger must carry a DraggableObject, because dragScript is read here every
		// frame.
		if (IsBeingDragged) {
			if (dragScript.isBeingDragged) {
				OnDragMoved();
			}
			else {
				IsBeingDragged = false;
				OnDragEnd();
			}
		}
		else {
			if (dragScript.isBeingDragged) {
				IsBeingDragged = true;
				OnDragBegin();
			}
		}
	}
	
	protected virtual void OnDragBegin() {
		ChalkPS.enableEmission = true;
		
		// since this object is kinematic, we need to enable physics to allow collision
		rigidbody.isKinematic = false;
		
		// Rotate up
		Vector3 rotPara = new Vector3(0f, 0f, 45f);
		GHTool.RotateTo(gameObject, rotPara, 0.5f);
	}
	
	protected virtual void OnDragMoved() {
		// rotate down
		Vector3 rotPara = new Vector3(0f, 0f, 45f);
		GHTool.RotateTo(gameObject, rotPara, 0.1f);
		
		// Bounds are checked against the tip's world position, not the stick's pivot.
		if (TipTran.position.x < chalkBoardBoundLeft || TipTran.position.x > chalkBoardBoundRight ||
			TipTran.position.y < chalkBoardBoundBottom || TipTran.position.y > chalkBoardBoundTop) {
			ChalkPS.enableEmission = false;
		}
		else {
			ChalkPS.enableEmission = true;

			// At or over the cap, the first (count - cap) particles in the array get a 0.1s
			// lifetime so they expire quickly. For example, 2050 particles with a cap of 2000
			// shortens 50. At exactly the cap nothing is shortened.
			if (ChalkPS.particleCount >= chalkPSMax) {
				int deltaChalk = ChalkPS.particleCount - chalkPSMax;
				ParticleSystem.Particle[] chalkPSArray = new ParticleSystem.Particle[ChalkPS.particleCount];
				ChalkPS.GetParticles(chalkPSArray);
				for (int i = 0; i < deltaChalk; i++) {
					chalkPSArray[i].lifetime = 0.1f;
				}
				ChalkPS.SetParticles(chalkPSArray, ChalkPS.particleCount);
				
				// Counted after SetParticles, so the shortened particles still count. This only
				// fires while strictly over the cap.
				if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective7).objectiveState == ObjectiveState.Showing &&
					ChalkPS.enableEmission && ChalkPS.particleCount > chalkPSMax) {
					GameModel.instance.CompleteObjective(ObjectiveID.Objective7);
				}
			}
		}
	}
	
	protected virtual void OnDragEnd() {
		rigidbody.isKinematic = true;
		
		// Move it back to the top of the chalkboard
		GHTool.MoveTo(gameObject, startingPos, tweenTime);
		GHTool.RotateTo(gameObject, startingRot, tweenTime);
		
		// Turn off the PS
		ChalkPS.enableEmission = false;
	}
	
	protected IEnumerator DelaySetToKinematic() {
		yield return new WaitForSeconds(tweenTime);
		rigidbody.isKinematic = true;
	}
	
	/// <summary>
	/// Gives every particle a 2s lifetime and a 0.1s gravity nudge before gravity returns to zero.
	/// It does nothing when no particles exist.
	/// </summary>
	public void FadeOutPS() {
		if (ChalkPS.particleCount > 0) {
			ChalkPS.gravityModifier = 0.03f;
			StartCoroutine(DelayChalkStick());
			
			ParticleSystem.Particle[] chalkPSArray = new ParticleSystem.Particle[ChalkPS.particleCount];
			ChalkPS.GetParticles(chalkPSArray);
			for (int i = 0; i < ChalkPS.particleCount; i++) {
				chalkPSArray[i].lifetime = 2f;
			}
			ChalkPS.SetParticles(chalkPSArray, ChalkPS.particleCount);
		}
	}
	
	private IEnumerator DelayChalkStick() {
		yield return new WaitForSeconds(0.1f);
		ChalkPS.gravityModifier = 0f;
	}
	
	private IEnumerator DelayResetPos() {
		yield return new WaitForSeconds(tweenTime);
		GHTool.MoveTo(gameObject, startingPos, tweenTime / 2);
	}
}
