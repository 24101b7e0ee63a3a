/*
 * Gives a pumpkin chunk grenade a random fuse time and, when it has more than one image name,
 * cycles its sprite through them every imageSwitchTime seconds.
 */
using UnityEngine;

public class PumpkinChunkWeaponScript : GrenadeWeaponScript {

	public string[] pumpkinChunkImage;
	public float minExplosionTime = 1;
	public float maxExplosionTime = 5;
	public float imageSwitchTime = .2f;

	private int currentImageIndex;

	private void Start(){
		explosionTime = Random.Range(minExplosionTime, maxExplosionTime);
		base.Start();

		if(pumpkinChunkImage.Length >  1){
			InvokeRepeating("switchImage", imageSwitchTime, imageSwitchTime);
		}
	}

	private void switchImage(){
		// The index starts at 0, so the first switch shows image 1; with three images the order is
		// 1, 2, 0, 1.
		currentImageIndex ++;
		if(currentImageIndex == pumpkinChunkImage.Length){
			currentImageIndex = 0;
		}

		GHTool.SwitchImageTo(gameObject, pumpkinChunkImage[currentImageIndex]);
	}
}
