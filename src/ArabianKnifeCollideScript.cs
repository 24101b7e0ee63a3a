using System;
using System.Linq;
using UnityEngine;

public class ArabianKnifeCollideScript : MonoBehaviour
{
	public GameObject	explosionPS;
	
	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	///
	///		This method will only destroy the collider when other collided in is not
	///		another collider with the same name.  This will prevent both boards colliding with each other
	///		and exploding.
	///
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		// Checks by name so that two knife pieces touching each other do not both explode.
		if(!iCollider.gameObject.name.Contains("ArabianKnife"))
		{
			PlayScene.instance.InstantiateManagedGO(explosionPS, transform.position, Quaternion.identity);
			GameObject.Destroy(gameObject);
		}
	}
}
