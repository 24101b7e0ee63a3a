/*
 * Key that, when dropped on the locker stored in dragToObject, unlocks that locker and destroys
 * itself; drops on anything else are ignored.
 */
using UnityEngine;

public class HallwayKeyScript : StageObjectScript
{
    public HallwayLockerScript dragToObject{get; set;}

    public float pylonMoveDuration;
	
	public AudioClip shakeSound; 
	public AudioClip flyAwaySound; 
	
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void ApplyStageObjectAction(GameObject iTouchedStageObject)
	{
		if(iTouchedStageObject == null)
			return;

		HallwayLockerScript locker = iTouchedStageObject.GetComponent<HallwayLockerScript>();
		
		if(locker != null && locker == dragToObject)
		{
			locker.Unlock();
			Destroy(gameObject);
		}
	}
}
