using UnityEngine;

/*
The FollowTransform script causes the GameObject to which it is attached to
follow the position of the target Transform, and optionally its forward
direction. The script does this by copying the target Transform's position
to its own Transform component every frame. Because the positions are 
identical at the end of each frame, the GameObjects appear to overlap when 
rendered.

It doesn't make sense to have more than one FollowTransform component attached
to a GameObject (as only one will be executed before the other and the second 
will to nothing), but you shouldn't have more than one FollowTransform component
on a GameObject, so that shouldn't be a problem.
*/


////////////////////////////////////////////////////////////////////////
//
//	FollowTransform
//	Followオプションクラス 
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
public class FollowTransform : MonoBehaviour {
	
	
	/////////////////////////////////
	//	メンバ変数
	/////////////////////////////////	
	public Transform targetTransform;		//	TargetとなるOBJ
	/// <summary>
	/// When set, the target's forward direction is copied too.
	/// </summary>
	public bool faceForward = false;		//	方向を向くか
	private Transform thisTransform;		//	自分のOBJ
		
    
    public virtual  void Start ()
    {
        // The transform is cached once so Update does not look it up every frame.
        thisTransform = transform;
        
    }
	
    /////////////////////////////////
    //	自分の位置を時々刻々と
    //	Targetに合わせる
    /////////////////////////////////
    public virtual  void Update ()
    {
    	// targetTransform must be set. Moves the target makes later in the same frame show up only
    	// on the next frame.
    	thisTransform.position = targetTransform.position;
	   	// Only forward is copied, so roll around the forward axis is not matched.
	   	if( faceForward ) thisTransform.forward = targetTransform.forward;
	}
	public virtual void Main() {}

}
