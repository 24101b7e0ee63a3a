using UnityEngine;

public class BladesOfChaosWeaponPropScript : MonoBehaviour {

	public GameObject EmmiterPS;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	
	/// <summary>
	/// Hides the emitter by disabling its renderer, without stopping the particles.
	/// </summary>
	public void TurnOffPs() {
		EmmiterPS.GetComponent<ParticleRenderer>().enabled = false;
	}
	
	public void TurnOnPs() {
		EmmiterPS.GetComponent<ParticleRenderer>().enabled = true;
	}
	
	
}
