/*
 * Destroys its object DestroyTime seconds after Start, which is half a second by default.
 */
using UnityEngine;
using System.Collections;

public class ArcadeLaserGunBeamScript : MonoBehaviour
{

	public float DestroyTime = .5f;
	
	protected virtual void Start ()
	{
		StartCoroutine( startDestroy() );
	}
	
	private IEnumerator startDestroy()
	{
		yield return new WaitForSeconds( DestroyTime );
		Destroy( gameObject );
	}
}
