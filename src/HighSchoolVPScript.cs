/*
 * Runs a character who walks in through a door at random intervals, waves, walks back out, and can
 * be hit while inside. Start picks a random wait and starts DelayTryToWalkIn. That coroutine keeps
 * rescheduling itself until the door reports open, then tweens the character in and schedules the
 * arm wave and the walk-out. isWalkingin decides whether OnTriggerEnter counts a hit. resetTheVP
 * stops the pending coroutines, restores the pose and restarts the cycle, which is why they are
 * started and stopped by string name.
 */
using UnityEngine;
using System.Collections;

public class HighSchoolVPScript : StageObjectScript
{
	public float maxTimeBetween = 60;
	public float minTimeBetween = 30;
	
	public AudioClip vpDoorHitSound;
    public AudioClip[] vpHitSound;
    public string[] vpHitImageName;
    
	public string vpImageName;
    
    public float deltaTimeBetween;
    public float rndTimeBetween;
    
    public HighSchoolRightDoorScript theDoor;
    
    public GameObject theArm;
    
    protected Vector3 moveBy = new Vector3(-1,0,0);
    protected Vector3 rotateBy = new Vector3(0,0,35);
    protected float timeToTween = 1.0f;
    protected float timeInClass = 3.0f;
    
    protected int waveCounter = 0;
    protected float timeToWave = 0.25f;
    protected Vector3 rotateArmBy = new Vector3(0,0,20);
    
    protected bool isWalkingin;
    protected bool isHit;
    
    protected Vector3 startingPos;
    
	protected override void Start() 
    {
		base.Start ();
        
        isHit = false;
        
        isWalkingin = false;
		
		startingPos = theTransform.localPosition;
		
		deltaTimeBetween = maxTimeBetween-minTimeBetween;
		// Picks a delay in [min, max], for example min 30 and max 60 with Random.value 0.5 gives
		// 30 * 0.5 + 30 = 45 seconds.
		rndTimeBetween = (Random.value * deltaTimeBetween)+ minTimeBetween;
		
		StartCoroutine("DelayTryToWalkIn");
		
	}
	
	protected IEnumerator DelayTryToWalkIn()
	{
		yield return new WaitForSeconds(rndTimeBetween);
		
        // The hit image is only cleared here, at the next attempt, so it stays visible through the
        // walk-out.
        if(isHit)
        {
            GHTool.SwitchImageTo(gameObject,vpImageName);
            isHit = false;
        }
		
		// A missing door counts as closed, and the else branch retries with a fresh random delay.
		if(theDoor != null && theDoor.isDoorOpen())
		{
			GHTool.MoveBy(gameObject,moveBy,timeToTween);
			GHTool.RotateBy(gameObject,rotateBy,timeToTween);

            isWalkingin = true;
            waveCounter = 0;
            
            StartCoroutine("DelayRotateArm",timeToTween);
            
            // With the defaults the walk-out starts 1 + 3 = 4 seconds after walking in, and the
            // first arm swing starts at 1 second.
            StartCoroutine("DelayWalkOut",timeToTween+timeInClass);
		}
		else
		{
			rndTimeBetween = (Random.value * deltaTimeBetween)+ minTimeBetween;
			StartCoroutine("DelayTryToWalkIn");
		}
	}
	
    protected IEnumerator DelayWalkOut(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		print("DelayWalkOut");

        GHTool.MoveBy(gameObject,-moveBy,timeToTween);
        GHTool.RotateBy(gameObject,-rotateBy,timeToTween);
        
		StartCoroutine("DoneWalkOut", timeToTween);
        
        // timeToTween is added because this wait starts at the beginning of the walk-out tween
        // rather than its end.
        rndTimeBetween = (Random.value * deltaTimeBetween)+ minTimeBetween + timeToTween;
        StartCoroutine("DelayTryToWalkIn");
	}
    
    protected IEnumerator DoneWalkOut(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		// isWalkingin stays true for the whole walk-out tween, so hits still register while
		// leaving.
		isWalkingin = false;
        
	}
    
    protected IEnumerator DelayRotateArm(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
        
        // Even counts swing by -20 and odd counts by +20, so the four swings (-20, +20, -20, +20)
        // leave the arm at its starting angle.
        if(waveCounter%2==0)
        {
            GHTool.RotateBy(theArm,-rotateArmBy,timeToWave);
        }
        else
        {
            GHTool.RotateBy(theArm,rotateArmBy,timeToWave);
        }
        
        waveCounter++;
        
        if(waveCounter<4)
        {
            StartCoroutine("DelayRotateArm", timeToWave);
        }
	}
    
    protected void OnTriggerEnter(Collider iCollider)
	{
        // Counts at most one hit per hit state, and only while the character is in the room.
        if(!isHit && isWalkingin)
        {
            if(iCollider.GetComponent<WeaponScript>())
            {
                print ("Weapon" + iCollider.GetComponent<WeaponScript>().name);
            }
            else
            {
                print ("Collision with something else");
            }
        
            isHit = true;
            
            // Random.Range with ints excludes the upper bound. The same index picks both the image
            // and the sound, so vpHitSound needs at least as many entries as vpHitImageName, and
            // both need at least one.
            int rndchar = Random.Range(0,vpHitImageName.Length);
            
            GHTool.SwitchImageTo(gameObject,vpHitImageName[rndchar]);
            GHTool.PlaySound(vpHitSound[rndchar],transform.position);
        }
	}
    
    public void resetTheVP()
    {
        StopCoroutine("DelayTryToWalkIn");
		StopCoroutine("DelayRotateArm");
		StopCoroutine("DelayWalkOut");
        
        GHTool.StopAnimation(gameObject);
        
        // The door sound and Objective9 apply only when the character was caught inside the room.
        if(isWalkingin)
        {
            GHTool.PlaySound(vpDoorHitSound,transform.position);
                
            isWalkingin = false;
			
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective9).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective9);
			}
        }
        
        // Restores the local position captured in Start and clears the world rotation of the body
        // and the arm before the cycle restarts.
        transform.localPosition = startingPos;
        transform.rotation = Quaternion.identity;
        
        theArm.transform.rotation = Quaternion.identity;
        
        rndTimeBetween = (Random.value * deltaTimeBetween)+ minTimeBetween;
		StartCoroutine("DelayTryToWalkIn");
    }
}
