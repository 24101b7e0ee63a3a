/*
 * A paint splat that picks one of imageCount sprites and a random scale and rotation when it
 * starts.
 */
using UnityEngine;

public class PaintballSplatScript : MonoBehaviour 
{
	//settings
	public float minScale = .2f;
	public float maxScale = .8f;
	public string imageName = "PaintballSplash";
	public int imageCount = 4;
	// Use this for initialization
	void Start () 
	{
		//randomise image
		gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName(imageName + Random.Range(0, imageCount));
		//randomise size
		float scale = Random.Range(minScale, maxScale);
		transform.localScale = new Vector3(scale, scale, scale);
		//randomise rotation
		float rotation = (Random.value) * 360;
	    transform.Rotate(Vector3.forward, rotation);
	}
}
