/*
 * Melee sword that swings as it is dragged sideways. Each frame, Update compares
 * dragScript.isBeingDragged with its own IsBeingDragged to raise begin, move and end events. Begin
 * freezes rotation and straightens the blade, move turns it about Z by the horizontal speed, and
 * end frees Z rotation again.
 */
using UnityEngine;

public class SwordActionMeleeWeaponScript : MeleeWeaponScript
{


    protected bool IsBeingDragged;
    public float MIN_VELOCITY_TO_FLIP = 4;
    protected float MAX_ANGLE = 90;
    protected float lastX;
    protected float velocity;
    public bool useRotationAction = true;
    

    protected override void Update ()
	{
		base.Update ();

        if (dragger == null)
            print ("The Dragger is Null");
        if (dragScript == null)
            print ("The DragScript is Null");

        // A change between frames marks a drag start or end; otherwise the drag simply continues.
        if (IsBeingDragged)
        {
            if (dragScript.isBeingDragged)
            {
                OnDragMoved();
            }
            else
            {
                OnDragEnd();
            }
        }
        else
        {
            if (dragScript.isBeingDragged)
            {
                OnDragBegin();
            }
        }

	}

    protected virtual void OnDragBegin()
    {
        IsBeingDragged = true;
        lastX = transform.position.x;

        // While the sword is held, physics may not rotate it; only OnDragMoved does.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | 
            RigidbodyConstraints.FreezeRotation;

        GHTool.RotateTo(gameObject, Vector3.zero, 0.5f);
    }
    
    protected virtual void OnDragMoved()
    {       
        if (useRotationAction)
        {
            // Leftward motion gives a positive value: moving 0.1 left in a 0.02 s frame gives 5,
            // which is above the default threshold of 4, so the sword turns 5 degrees. The value
            // is clamped to ±90.
            float currentX = (lastX - transform.position.x) / Time.deltaTime;
            velocity = currentX;

            if (velocity > MAX_ANGLE)
            {
                velocity = MAX_ANGLE;
            }
            else if (velocity < -MAX_ANGLE)
            {
                velocity = -MAX_ANGLE;
            }

            if (Mathf.Abs(currentX) > MIN_VELOCITY_TO_FLIP)
            {
                // lastX only advances after a turn, so slow drags accumulate distance until they
                // pass the threshold.
                lastX = transform.position.x;
                transform.Rotate(new Vector3(0, 0, 1), velocity);
            }
        }
    }

    protected virtual void OnDragEnd()
    {
        IsBeingDragged = false;
        
        // Z rotation is released again. Without the rotation action, a fixed torque spins the
        // sword on release.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | 
            RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;

        if (!useRotationAction)
        {
            rigidbody.AddTorque(Vector3.forward * 25);
        }
    }
	
}
