/*
 * Empty MonoBehaviour whose Start does nothing when attached.
 */
using UnityEngine;

public class ChalkBrushSplatScript : MonoBehaviour
{
	void Start()
	{
	
	}
}
