/*
 * Places a car on the garage stage and, on SwapNewCar, runs a lift sequence. The car rises and is
 * destroyed, and a fresh copy drops back with flattening enabled. Update watches the drop, and
 * when the car nears its old height it disables flattening and plays dust and sound. The coroutine
 * then resets the lift switch.
 */
using UnityEngine;
using System.Collections;

public class GarageStageScript : StageScript
{
	#region Variables
	public GameObject carPrefab;
	public GameObject carShadow;
	public GarageLiftSwitchStageObjectScript liftScript;
	public AudioClip liftSound;
	public GameObject carDropPS;
	public AudioClip carDropSound;

	private Vector3 STAGE_POS = new Vector3(0, -0.128f, 0);
	private Vector3 CAR_POS = new Vector3(0.178f, -0.28f, 0);

	private GameObject carGO;
	private bool droppingCar;
	/// <summary>
	/// World position of the car before lifting. The drop counts as landed once the car is within
	/// 0.1 units above this y.
	/// </summary>
	private Vector3 carPOS = Vector3.zero;
	#endregion

	#region Mono Behaviour Functions
	protected override void Start()
	{
		base.Start();
		if(GameModel.screenRatio == ScreenRatio.iPad)
		{
			gameObject.transform.localPosition = STAGE_POS;
		}

		if (carPrefab != null)
		{
			carGO = Instantiate(carPrefab, GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;

			if(carGO != null)
			{
				carGO.transform.parent = transform;
				carGO.transform.localPosition = CAR_POS;
			}
		}
	}
	protected override void Update()
	{
		base.Update();
		if (droppingCar)
		{
			if (carGO.transform.position.y <= carPOS.y + 0.1f)
			{
				carGO.GetComponent<GarageCarScript>().canFlattenBoss = false;
				if(carDropPS != null)
				{
					PlayScene.instance.InstantiateManagedGO(carDropPS, 
						carPOS + new Vector3(0.0f, -0.3f, -1.0f), Quaternion.identity);
				}
				if(carDropSound != null)
				{
					GHTool.PlaySound(carDropSound, carPOS);
				}
				droppingCar = false;
			}
		}
	}

	#endregion

	#region StageScript Functions
	public void SwapNewCar()
	{
		if (carGO != null)
		{
			StartCoroutine(moveCar());
		}
	}
	#endregion

	#region New Car Functions

	protected IEnumerator moveCar()
	{
		if (liftSound != null)
		{
			GHTool.PlaySound(liftSound);
		}
		carPOS = carGO.transform.position;
		GHTool.MoveBy(carGO, new Vector3(0, 2.0f, 0), 2);
		if (carShadow != null)
		{
			GHTool.FadeTo(carShadow, 0, 1.5f);
		}

		// After 3 seconds the raised car is replaced at its current position, so the new one
		// starts from the top.
		yield return new WaitForSeconds(3);
		
		Vector3 tempPOS = carGO.transform.position;
		Destroy(carGO);

		carGO = Instantiate(carPrefab, GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
		if(carGO != null)
		{
			carGO.transform.position = tempPOS;
			carGO.transform.parent = transform;
			carGO.GetComponent<GarageCarScript>().canFlattenBoss = true;
			GHTool.MoveBy(carGO, new Vector3(0, -2.0f, 0), 1.0f, 0, EZAnimation.EASING_TYPE.BounceOut, null, null);
			if (carShadow != null)
			{
				GHTool.FadeTo(carShadow, 1f, 0.5f);
			}
			// Update may end the drop earlier. After 1 second the coroutine clears the flag and
			// flattening anyway, even if the landing effects did not play.
			droppingCar = true;
			yield return new WaitForSeconds(1.0f);
			droppingCar = false;

			carGO.GetComponent<GarageCarScript>().canFlattenBoss = false;
		}
		if (liftScript != null)
		{
			liftScript.resetSwitch();
		}
	}
	#endregion
}
