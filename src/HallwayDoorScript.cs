/*
 * Swings a clickable door open to shove nearby physics objects, and closes it on the next click.
 * Opening onto a head starts a push in Update that drives the head sideways with a decaying force
 * while the other body parts are held back, then hands every part back to gravity. The head field
 * marks that push as running, and launchRight sets its direction.
 */
using UnityEngine;

public class HallwayDoorScript : StageObjectScript
{
	public    GameObject	hitBossPS;
	public    AudioClip	openSound;
	public    AudioClip	closeSound;
	public    AudioClip  hitBossSound;
	public    AudioClip  hitObjectSound;

	public    string     spriteDoorClosed;
	public    string     spriteDoorOpened;
	public    Transform  doorOpenColTran;

	protected Vector3    doorCloseColPos;
	private   bool       isDoorClosed;

	private const float HEAD_STAND_UP_FORCE = 700f;
	private const float BODY_STAND_UP_FORCE = 300f;

	public float baseForce = 150;
	public float bossForce = 3;
	public float otherForce = .2f;
	public bool launchRight = true;

	/// <summary>
	/// Head push state: the force drops each frame by a step that itself grows by 0.6, and the
	/// counter force on the other parts follows it in proportion; all three are reset when the push
	/// ends.
	/// </summary>
	private float rocketManMaxForce = 1000f;
	private float rocketManForce = 1000f;
	private float rocketManForceDiff = 1f;
	private float counterForceMax = -800f;
	private float counterForce = -800f;

	protected Rigidbody head;
	protected Rigidbody body;
	protected Rigidbody[] bodyList;

	private const float fakeiDelta = .01666f;

	protected override void Start()
	{
		base.Start();

		doorCloseColPos = GetComponent<BoxCollider>().center;
		isDoorClosed    = true;
	}

	protected override void Update()
	{
		base.Update();

		if(head != null)
		{
			float fac = 1f;
			if(!launchRight)
				fac = -1f;

			// Constant downward acceleration, 700 × 0.01666 ≈ 11.7 on the head and 300 × 0.01666 ≈
			// 5.0 on the body, scaled by a fixed frame step rather than the real frame time.
			head.AddForce(0f, -HEAD_STAND_UP_FORCE * fakeiDelta, 0f, ForceMode.Acceleration);
			body.AddForce(0f, -BODY_STAND_UP_FORCE * fakeiDelta, 0f, ForceMode.Acceleration);

			head.AddForce(new Vector3(rocketManForce * fac, 0f, 0f));
			foreach(Rigidbody rigid in bodyList)
			{
				if(rigid.name != "head")
				{
					rigid.AddForce(new Vector3((counterForce / 10f) * fac, 0f, 0f));
				}

				if(rigid.angularDrag < 32f && rocketManForce < (rocketManMaxForce * .95f))
				{
					rigid.angularDrag	+= 32f;
				}
			}

			// From 1000 with a step of 1, the force runs 999, 997.4, 995.2 and so on: below 950
			// after 12 updates, below 800 (head gravity back on) after 25, and below zero after
			// 57, which ends the push.
			rocketManForce          -= rocketManForceDiff;
			rocketManForceDiff      += .6f;

			counterForce = (rocketManForce / rocketManMaxForce) * counterForceMax;
			// Once the push force goes negative the ratio would turn the counter force forward, so
			// it is held at zero.
			if(counterForce > 0f)
				counterForce = 0f;

			if(rocketManForce < (rocketManMaxForce * .8f))
			{
				head.useGravity = true;
			}

			if(rocketManForce < 0f )
			{
				foreach(Rigidbody rigid in bodyList)
				{
					rigid.useGravity	=	true;
					if(rigid.angularDrag >= 32f)
						rigid.angularDrag	-=	32f;
				}

				head = null;
				rocketManForce = rocketManMaxForce;
				rocketManForceDiff = 1f;
				counterForce = counterForceMax;
			}
		}
	}

	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		if(isDoorClosed)
		{
			OpenDoor();

			bool playHitBossSound  = false;
			bool playHitObjectSound = false;

			Collider[] colliders = Physics.OverlapSphere(transform.position, 1.2f);
			for(int i = 0; i < colliders.Length; i++)
			{
				GameObject colObj = colliders[i].gameObject;

				Rigidbody rigidyBody = colObj.rigidbody;
				if(rigidyBody != null)
				{
					float dir = 1f;
					if(!launchRight)
						dir = -1f;

					if(colObj.tag == GHConst.TAG_BODY_PART)
					{
						if(colObj.name == "head")
						{
                            PlayScene.instance.InstantiateManagedGO(hitBossPS, new Vector3(colliders[i].transform.position.x, colliders[i].transform.position.y, colObj.transform.position.z + .05f), colObj.transform.rotation);
						}
                     
						playHitBossSound = true;

						if(colObj.name == "head")
						{
							// Head launch: a 150 × 3 = 450 sideways impulse plus 40 to 49 upward;
							// gravity is then switched off for every rigidbody under the head's
							// parent so the push in Update drives them.
							rigidyBody.AddForce(dir * baseForce * bossForce,
												Random.Range(40, 50),
												0,
												ForceMode.Impulse);
							head = colObj.GetComponent<Rigidbody>();

							Transform parentTran = colObj.transform.parent;
							bodyList = parentTran.GetComponentsInChildren<Rigidbody>();

							foreach(Rigidbody rigid in bodyList)
							{
								if(rigid.gameObject.name == "body")
								{
									body = rigid;
								}

								rigid.useGravity = false;
							}
						}
					}
					else
					{
						playHitObjectSound = true;

						// Other objects get 150 × 0.2 = 30 sideways and 0 to 29 upward.
						rigidyBody.AddForce(dir * baseForce * otherForce,
											Random.Range(0, 30),
											0,
											ForceMode.Impulse);
					}


					if(playHitBossSound)
						GHTool.PlaySound(hitBossSound, theTransform.position, MAX_SWIPE_TIME);

					if(playHitObjectSound)
						GHTool.PlaySound(hitObjectSound, theTransform.position);
				}
			}
		}
		else
		{
			CloseDoor();
		}
	}

	public void OpenDoor()
	{
		isDoorClosed = false;
		GHTool.PlaySound(openSound, transform.position);
		GHTool.SwitchImageTo(gameObject, spriteDoorOpened);

		// The collider centre moves to doorOpenColTran's local position only when both exist;
		// CloseDoor restores the centre saved in Start.
		if (GetComponent<BoxCollider>())
		{
			if (doorOpenColTran != null)
			{
				GetComponent<BoxCollider>().center = doorOpenColTran.localPosition;
			}
		}
	}
	
	public void CloseDoor()
	{
		isDoorClosed = true;
		GHTool.PlaySound(closeSound, transform.position);
		GHTool.SwitchImageTo(gameObject, spriteDoorClosed);

		if (GetComponent<BoxCollider>())
		{
			GetComponent<BoxCollider>().center = doorCloseColPos;
		}
	}
}
