/*
 * Defines a MonoBehaviour with three public hint methods plus Start and Update, all with empty
 * bodies.
 */
using UnityEngine;

public class Hint : MonoBehaviour {

    public void CheckAndShowWeaponHowToUse()
    {
    }

    public void CheckAndShowWeaponHowToGet()
    {
    }


    public void CheckAndShowUpdateHint()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
	
}
