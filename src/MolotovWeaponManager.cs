/*
 * Starts the looping fire sound on AudioRepeatScript when weapons exist, and stops it once neither
 * weapons nor shards remain, resetting shardCount to zero.
 */
using UnityEngine;

// Specialized for Molotov Weapon
public class MolotovWeaponManager : WeaponManager 
{
	/// <summary>
	/// Shared by every manager and lowered by each destroyed shard.
	/// </summary>
	public static int shardCount = 0;
	
	public AudioClip loopingFire;
	protected bool fireSoundPlaying;
	
	protected override void Start()
	{
		base.Start();
	}
	
	
	protected override void Update()
	{
		base.Update();
		
		if(fireSoundPlaying && shardCount <= 0 && GetWeaponCount() <= 0){
			GetComponent<AudioRepeatScript>().StopLoop();
			fireSoundPlaying = false;
			shardCount = 0;
		}
		else if(!fireSoundPlaying && GetWeaponCount() > 0)
		{
			GetComponent<AudioRepeatScript>().StartLoop();
			fireSoundPlaying = true;
		}
	}
}
