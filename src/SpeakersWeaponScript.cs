/*
 * A placed speaker that, once dragged, loops a random music clip for a set time. While the music
 * plays, it repeatedly damages nearby boss body parts and pushes rigidbodies, bobs its height, and
 * keeps its child emitters running. isPlayingMusic is the shared state: startMusic sets it and
 * starts the coroutines, and every loop ends when stopMusicAfter clears it. Destruction waits
 * until the music has finished.
 */
using UnityEngine;
using System.Collections;

public class SpeakersWeaponScript : WeaponScript 
{
	
	public float[] timeBetweenExplosions = {.5f, .5f};
	public float waitColliderTime = 0.5f;
	
	public AudioClip[] musics;
	protected DraggableObject dragger;
	protected AudioRepeatScript repeater;
	
	public float musicPlayTime = 10f;
	
	public bool useVibrate = false;
	
	protected bool isPlayingMusic = false;
	
	public GameObject destroyPS;
	// ------------------------- Unity functions -----------------
	protected override void Start () 
	{
		base.Start();
		
		dragger = gameObject.GetComponent<DraggableObject>();
		if(dragger==null)
		{
			Debug.LogError("No dragger on spinning turret");
		}
		
		repeater = gameObject.GetComponent<AudioRepeatScript>();
		if(repeater==null)
		{
			Debug.LogError("No dragger on spinning turret");
		}
		
		// The collider stays off for waitColliderTime after spawn, then the coroutine switches it
		// on.
		collider.enabled = false;
		StartCoroutine(waitAndEnableCollider());
	}
	
	protected IEnumerator waitAndEnableCollider()
	{
		yield return new WaitForSeconds(waitColliderTime);
		collider.enabled = true;
	}
	
	protected override void Update () 
	{
		base.Update ();
		
		// Since the flag is cleared when music stops, dragging the speaker again later starts a
		// new round.
		if(dragger.isBeingDragged && !isPlayingMusic)
		{
			startMusic();
		}
	}
	
	protected void startMusic()
	{
		isPlayingMusic = true;
		startSoundEffectPS();
		AudioClip music = musics[Random.Range(0, musics.Length)];
		repeater.repeatSound = music;
		repeater.repeateGap = music.length;
		repeater.StartLoop();
		// A clip longer than musicPlayTime is cut at musicPlayTime; otherwise play time is rounded
		// down to whole repeats, so a 3 second clip with 10 seconds gives 10 - 1 = 9, three full
		// plays.
		StartCoroutine(stopMusicAfter(music.length > musicPlayTime ? musicPlayTime : musicPlayTime - musicPlayTime%music.length));
		StartCoroutine(doExplosionsWhileMusicPlays());
		StartCoroutine(doSpeakerDance(0.3f));
	}
	
	protected void stopMusic()
	{
		isPlayingMusic = false;
		stopSoundEffectPS();
		repeater.StopLoop();
	}
	
	protected IEnumerator doExplosionsWhileMusicPlays()
	{
		while(isPlayingMusic)
		{
			DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
			if(useVibrate)
			{
				Handheld.Vibrate();
			}
			// The interval comes from the current level, so timeBetweenExplosions needs an entry
			// for each level.
			yield return new WaitForSeconds(timeBetweenExplosions[weaponLevelInInt]);
		}
	}
	
	public virtual void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		if( explosionForce > 1f)
		{
			Collider[] colliders = Physics.OverlapSphere (iPosition, iRadius);

			foreach(Collider nearby in colliders)
			{
				if(!nearby)
				{
					continue;
				}
				
				BodyPart iBodyPart = nearby.gameObject.GetComponent<BodyPart>();
				// Only parts of type Body take damage, but any rigidbody in range is pushed.
				if(iBodyPart && iBodyPart.bodyPartType==BodyPartType.Body)
				{
					SendBossDamage(iBodyPart);
				}
			
				if(nearby.rigidbody)
				{
					nearby.rigidbody.AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);
				}
			}
		}
	}
	
	protected IEnumerator doSpeakerDance(float danceTime)
	{
		Vector3 newScale = transform.localScale;
		// Height goes up and back down by 0.1 every danceTime seconds until the music stops,
		// returning to its starting y after each cycle.
		while(isPlayingMusic)
		{
			newScale.y+=0.1f;
			GHTool.ScaleTo(gameObject, newScale, danceTime);
			yield return new WaitForSeconds(danceTime);
			newScale.y-=0.1f;
			GHTool.ScaleTo(gameObject, newScale, danceTime);
			yield return new WaitForSeconds(danceTime);
		}
	}
	
	protected IEnumerator stopMusicAfter(float time)
	{
		yield return new WaitForSeconds(time);
		stopMusic();
	}
	
	protected void startSoundEffectPS()
	{
		ParticleEmitter[] PSs = GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter ps in PSs)
		{
			ps.emit = true;
		}
	}
	
	protected void stopSoundEffectPS()
	{
		ParticleEmitter[] PSs = GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter ps in PSs)
		{
			ps.emit = false;
		}
	}
	
	public override void DestroyWeapon()
	{
		StartCoroutine(waitAndDestroy());
	}
	
	protected IEnumerator waitAndDestroy()
	{
		// Polls every 0.1 seconds, so the speaker and its destroy effect appear only after the
		// music ends.
		while(isPlayingMusic)
		{
			yield return new WaitForSeconds(0.1f);
		}
		PlayScene.instance.InstantiateManagedGO(destroyPS, transform.position, transform.rotation);
		base.DestroyWeapon();
	}
}
