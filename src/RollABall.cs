using UnityEngine;

/*
The RollABall script causes a rigid body to roll around in response to acceleration
values provided by a mobile device (iPhone or Android).  The script takes the acceleration
value and moves the object accordingly.  This script is specifically written for iPhone,
but the bones of it could be used to produce a rolling ball style game.
*/


////////////////////////////////////////////////////////////////////////
//
//	RollABall
//	ローリング処理オプションクラス 
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
[RequireComponent(typeof(Rigidbody))]
public class RollABall : MonoBehaviour {
	
	/////////////////////////////////
	//	メンバ変数
	/////////////////////////////////
	public Vector3 tilt; 
	public float speed;

	private float circ;                    // circumference
	private Vector3 previousPosition;
	
	
	public RollABall () {
		tilt = Vector3.zero;
	}
	
	public virtual  void Start ()
    {
        // Circumference from the collider's half-width taken as the radius. With radius 0.5 it is
        // about 3.14.
        circ = 2 * Mathf.PI * collider.bounds.extents.x;  // my scale is (1,1,1), no need to multiply
        previousPosition = transform.position;	
    }
	
    /////////////////////////////////
    //	新しい位置に移動 
    /////////////////////////////////
	public virtual  void Update ()
	{
		// Device y tilt, negated, pushes along world x, and device x tilt pushes along world z.
		tilt.x = - Input.acceleration.y;
		tilt.z = Input.acceleration.x;
		
		// Move object
		rigidbody.AddForce (tilt * speed * Time.deltaTime);
	}
	
    /////////////////////////////////
    //	ローリング処理	
    /////////////////////////////////
	public virtual  void LateUpdate ()
	{
		// rotate ball forward or back when moving forward or backward
		Vector3 deltaTraveled = transform.position - previousPosition;
		// The axis is the movement turned 90 degrees in the ground plane. Moving along +x gives an
		// axis along -z, so the ball rolls that way.
		deltaTraveled  = new Vector3(deltaTraveled.z, 0, -deltaTraveled.x);
		// Distance over circumference times 360 gives degrees. With circumference 3.14, moving
		// 0.314 turns 36 degrees.
		transform.Rotate ( deltaTraveled / circ * 360, Space.World);

		// Stored after rotating, so the next frame measures only new movement.
		previousPosition = transform.position;
	}
	public virtual void Main() {}
}
