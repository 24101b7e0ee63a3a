/*
 * Lays out the high school stage for the screen ratio and runs an endless mumble loop. On iPhone35
 * the right desk and key shift left by deltaX, the left desk and jar shift right by half of it,
 * and the left speaker container moves to a fixed spot. On iPad the stage, right desk and key take
 * fixed local positions. The loop then plays a speaker wave and a mumble sound at random
 * intervals.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolStageScript : StageScript {

	public AudioClip[] MumbleSounds;
	public float deltaX;
	public float deltaY;
	public HighSchoolSpeakerScript rightSpeaker;
	public HighSchoolSpeakerScript leftSpeaker;
	public GameObject rightDesk;
	public GameObject rightKey;
	public GameObject leftDesk;
	public GameObject leftJar;
	
	// RANDOM Mumble timing
	public float maxMumbleTime;
	public float minMumbleTime;
	protected float rndMumbleTime;
	protected float rndDiff;
	
	// Layout positions
	private Vector3 STAGE_POS = new Vector3(0f, -0.333f, 0f);
	private Vector3 RIGHT_DESK = new Vector3(1.442f, -0.81f, 0f);
	private Vector3 RIGHT_KEY = new Vector3(1.26f, -0.708f, -0.001f);
	private Vector3 LEFT_DESK = new Vector3(-1.51f, -0.7568f, 0f);
	private Vector3 LEFT_JAR = new Vector3(-1.394f, -0.4473f, -0.0001f);
	private Vector3 LEFT_SPEAKER = new Vector3(-1.102208f, 0.5376038f, 0f);
	private Vector3 RIGHT_SPEAKER = new Vector3(0.9f, 0.627f, 0f);
	
	public GameObject leftSpeakerContainer;

	protected override void Awake() {
		base.Awake();
	}
	
	protected override void Start () {
		base.Start();
		
		if (GameModel.screenRatio == ScreenRatio.iPhone35) {
			// Move the following walls away:
			// - rightDesk, rightKey
			// - leftDesk, leftJar
			Vector3 rightDeskPos = rightDesk.transform.position;
			Vector3 rightKeyPos = rightKey.transform.position;
			Vector3 leftDeskPos = leftDesk.transform.position;
			Vector3 leftJarPos = leftJar.transform.position;
			rightDeskPos.x -= deltaX;
			rightKeyPos.x -= deltaX;
			leftDeskPos.x += deltaX / 2;
			leftJarPos.x += deltaX / 2;
			rightDesk.transform.position = rightDeskPos;
			rightKey.transform.position = rightKeyPos;
			leftDesk.transform.position = leftDeskPos;
			leftJar.transform.position = leftJarPos;			

   			leftSpeakerContainer.transform.localPosition = LEFT_SPEAKER;
		}
		if (GameModel.screenRatio == ScreenRatio.iPad) {
			gameObject.transform.localPosition = STAGE_POS;
			rightDesk.transform.localPosition = RIGHT_DESK;
			rightKey.transform.localPosition = RIGHT_KEY;
		}
		
		// The wait is uniform between minMumbleTime and maxMumbleTime. With 2 and 6, a
		// Random.value of 0.25 gives 0.25 * 4 + 2 = 3 seconds.
		rndDiff = maxMumbleTime - minMumbleTime;
		rndMumbleTime = Random.value * rndDiff + minMumbleTime;
		StartCoroutine(DelayMumble());
	}

	protected override void Update() {
		base.Update();
	}
	
	protected IEnumerator DelayMumble() {
		while (true) {
			yield return new WaitForSeconds(rndMumbleTime);

			// While the scene is blocked nothing plays, and the same wait repeats because a new
			// one is drawn only after a mumble.
			if(!PlayScene.instance.isPlaySceneBlocked) {
				// let random speaker to make noise
				if (Random.value > 0.5) {
					// determine which speaker is making the noise (if it's broken, it won't make any noise)
					if (!rightSpeaker.IsBroken()) {
						rightSpeaker.playSoundWavePS();
					}
					else {
						leftSpeaker.playSoundWavePS();
					}
				}
				else {
					leftSpeaker.playSoundWavePS();
				}
				
				GHTool.PlaySound(MumbleSounds, Vector3.zero);
				
				rndMumbleTime = Random.value * rndDiff + minMumbleTime;
			}
		}
	}
}
