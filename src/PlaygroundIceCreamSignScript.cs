/*
 * A sign that plays a sound and pulses its scale between 1.1 and 0.9 when Animate is called.
 */
using UnityEngine;
using System.Collections;

public class PlaygroundIceCreamSignScript : MonoBehaviour 
{
	public AudioClip creationSound;
	
	private static float SCALE_BIG_DURATION = 0.3f;
	private static float SCALE_SMALL_DURATION = 0.3f;
	private static Vector3 SCALE_BIG = new Vector3(1.1f, 1.1f, 1);
	private static Vector3 SCALE_SMALL = new Vector3(0.9f, 0.9f, 1);
	public int SCALE_REPEAT = 3;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void Animate()
	{
		StartCoroutine(DoScaleBigAndSmall(SCALE_REPEAT));	
		GHTool.PlaySound(creationSound, gameObject.transform.position);
	}
	
	/// <summary>
	/// Three repeats of 0.3 + 0.3 seconds take about 1.8 seconds, and the sign ends at scale 0.9.
	/// </summary>
	protected IEnumerator DoScaleBigAndSmall(float iRepeat)
	{
		for (var i = 0; i < iRepeat; i++)
		{
			GHTool.ScaleTo(gameObject, SCALE_BIG, SCALE_BIG_DURATION);
			yield return new WaitForSeconds(SCALE_BIG_DURATION);
			
			GHTool.ScaleTo(gameObject, SCALE_SMALL, SCALE_SMALL_DURATION);
			yield return new WaitForSeconds(SCALE_SMALL_DURATION);
		}
	}
}
