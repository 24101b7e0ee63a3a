/*
 * Runs a one-shot alarm when clicked: the sprite becomes visible, a looping ring and water sound
 * start, a child water particle system emits, and three water weapons drop at set points over a
 * few seconds. isAlarmOn stops further clicks while the alarm runs. DelayStopAlarm clears it after
 * alarmTime seconds and also hides the sprite and stops emission. The first click can also fade
 * the chalk stick's particles, and it completes Objective5 while that objective is showing.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolAlarmScript : StageObjectScript {
	public string alarmOnImageName;
	public string alarmOffImageName;
	
    public AudioClip alarmRingSound;
    public AudioClip alarmWaterSound;
	
	public Transform waterPos1;
	public Transform waterPos2;
	public Transform waterPos3;

    public GameObject alarmWaterPrefab;

    protected GameObject alarmWaterGO;
    protected ParticleSystem alarmWaterPS;

	/// <summary>
	/// True from the click until DelayStopAlarm ends, so clicks in between do nothing; SwitchImage
	/// reads it to choose the colour.
	/// </summary>
	protected bool isAlarmOn;
	public float alarmTime = 10.0f;

	public GameObject ChalkStickPrefab;
	
	public GameObject WaterPrefab;
	
	
	protected override void Start() {
		
        base.Start();
		
		isAlarmOn = false;
		
		tk2dSprite tk2dSprite = GetComponent<tk2dSprite>();
		tk2dSprite.color = new Color(0f, 0f, 0f, 0f);

        SetupWaterPS();
	}
	
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		
		if (!isAlarmOn) {
			// Called before isAlarmOn becomes true, so SwitchImage sees false and makes the sprite
			// opaque.
			SwitchImage();

            GetComponent<AudioRepeatScript>().StartLoop();
            GHTool.PlaySound(alarmWaterSound);
            GHTool.PlaySound(alarmRingSound, 0.2f);

            alarmWaterPS.enableEmission = true;

			StartCoroutine(DelayStopAlarm(alarmTime));
			isAlarmOn = true;

			if (ChalkStickPrefab != null && ChalkStickPrefab.GetComponent<HighSchoolChalkStickScript>()) {
				ChalkStickPrefab.GetComponent<HighSchoolChalkStickScript>().FadeOutPS();
			}
			
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective5).objectiveState == ObjectiveState.Showing) {
				GameModel.instance.CompleteObjective(ObjectiveID.Objective5);
			}

			StartCoroutine(CreateWater());

		}

	}
	
	protected IEnumerator DelayStopAlarm(float iInterval) {
		yield return new WaitForSeconds(iInterval);

        alarmWaterPS.enableEmission = false;

        GetComponent<AudioRepeatScript>().StopLoop();
        // Runs while isAlarmOn is still true, so the sprite goes back to transparent; flipping the
        // flag first would make it opaque again.
        SwitchImage();
		isAlarmOn = false;
	}
	
    protected void SetupWaterPS() {

        if (alarmWaterPrefab != null) {
       
            alarmWaterGO = Instantiate(alarmWaterPrefab) as GameObject;

            if (alarmWaterGO != null) {
                Vector3 iPos = new Vector3(0.0407f, 0.8f, -0.7f);
                // The position is set before parenting, so the fixed world position holds and the
                // child then follows this object.
                alarmWaterGO.transform.position = iPos;
                alarmWaterGO.transform.parent = gameObject.transform;

                alarmWaterPS = alarmWaterGO.GetComponent<ParticleSystem>();
            }

            if (alarmWaterPS != null) {
                alarmWaterPS.enableEmission = false;
            }
        }
    }

	protected void SwitchImage() {
		tk2dSprite tk2dSprite = gameObject.GetComponent<tk2dSprite>();
		
		if (tk2dSprite != null) {
			if (isAlarmOn) {
				tk2dSprite.color = new Color(0f, 0f, 0f, 0f);
			} else {
				tk2dSprite.color = new Color(1f, 1f, 1f, 1f);
			}
		}
	}
			
	protected IEnumerator CreateWater() {
		
		int i = 0;
		while (i < 3) {
			// Each drop waits 1 to 2 seconds (Random.value is 0..1), so the three drops land about
			// 3 to 6 seconds after the click.
			yield return new WaitForSeconds(Random.value + 1f);
			
			GameObject scube = WeaponManagerHandler.InstantiateWeapon(WaterPrefab) as GameObject;
			
			Vector3 scubePos;
			if (i == 0) {
				scubePos = waterPos1.position;
			} else if (i == 1) {
				scubePos = waterPos2.position;
			} else {
				scubePos = waterPos3.position;
			}
			
			scube.transform.position = scubePos;
			
			i++;
		}
	}
	
	public bool IsAlarmOn() {
		return isAlarmOn;
		
	}
}
