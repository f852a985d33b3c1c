/*
 * Drives a bow-shooting character. A left click over a collider on layer 8 picks a target, plays
 * an aiming sound and lock-on particles, and starts Attack_Dup. yaHassha then fires an arrow
 * prefab at that target. The static HasshaOKFlg blocks a new click between those two steps, and
 * the static G_matoObject carries the target from Update to yaHassha.
 */
using UnityEngine;
using System.Collections;

////////////////////////////////////////////////////////////////////////
//
//	Arrow
//	矢用クラス
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
public class Arrow : MonoBehaviour {

	/////////////////////////////////
	//	メンバ変数
	/////////////////////////////////
	 public GameObject ya_00_model;
	 public GameObject yaStartPoint;
	 public ParticleEmitter yaHashaEff;
	 public ParticleEmitter rockonEffect;
	 public ParticleEmitter rockonEffectHazure;
	 public AudioClip yaFlySound;
	 public AudioClip yumiKamaeSound;
	 public AudioClip yumiHazureSound;
	 public GameObject mycamera;
	/// <summary>
	/// Playback speed for Attack_Dup, static and so shared by every Arrow; Start sets 3 and keys
	/// 1–9 override it.
	/// </summary>
	static public float  G_RnshaSpeed = 1f;
	static public GameObject  G_matoObject;
	/// <summary>
	/// True when a new shot may be aimed; Update clears it on a click and yaHassha sets it again.
	/// </summary>
	static public bool HasshaOKFlg = true;
	
    // Use this for initialization
	  public virtual void Start () {
	  	 HasshaOKFlg = true;
		 // Attack clips play on layer 2 and Die on layer 3, so they take precedence over
		 // lower-layer clips such as Jump.
		 animation[ "Attack_Dup" ].layer = 2;
		 animation[ "AttackCansel" ].layer = 2;
		 animation[ "Die" ].layer = 3;
		 G_RnshaSpeed = 3;
		 animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	}
	
	// Update is called once per frame
	public virtual void Update () {
#region DEBUG関係
	  	 if( Input.GetKeyDown("1") ) {
	  	 	G_RnshaSpeed = 1;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("2") ) {
	  	 	G_RnshaSpeed = 2;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("3") ) {
	  	 	G_RnshaSpeed = 3;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("4") ) {
	  	 	G_RnshaSpeed = 4;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("5") ) {
	  	 	G_RnshaSpeed = 5;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("6") ) {
	  	 	G_RnshaSpeed = 6;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("7") ) {
	  	 	G_RnshaSpeed = 7;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("8") ) {
	  	 	G_RnshaSpeed = 8;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
  		if( Input.GetKeyDown("9") ) {
	  	 	G_RnshaSpeed = 9;
		 	animation[ "Attack_Dup" ].speed = G_RnshaSpeed;
	  	 }
#endregion
 		Ray ray;
 		RaycastHit hit;
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// 1 << 8 is 256, a mask matching only layer 8, so clicks over other colliders are ignored.
		int layerMask = 1 << 8;
	    
	    if (Physics.Raycast(ray, out hit, Mathf.Infinity,layerMask))
	    {
		   if (!IchiFuji.FinishFlg && Input.GetMouseButtonDown(0) && HasshaOKFlg)
		     {
		     	// Stored before the tag check, so a hit collider with neither tag still becomes
		     	// the target, just without sound or effect.
		     	G_matoObject = hit.collider.gameObject;
 		      if( hit.transform.gameObject.tag == "Col_Obj" )
 		      {
 		      
 		      		if( yumiKamaeSound ) audio.PlayOneShot ( yumiKamaeSound,   1);
				    ParticleEmitter rockon = 
				      (ParticleEmitter)Instantiate(rockonEffect,G_matoObject.transform.position,G_matoObject.transform.rotation);
				      rockon.transform.parent = G_matoObject.transform ;
 		      }else if(   hit.transform.gameObject.tag == "hazure_col" )
 		      {
 		      
 		      		if( yumiHazureSound ) audio.PlayOneShot ( yumiHazureSound,   1);
				    ParticleEmitter rockonHazure = 
				      (ParticleEmitter)Instantiate(rockonEffectHazure,G_matoObject.transform.position,G_matoObject.transform.rotation);
				      rockonHazure.transform.parent = G_matoObject.transform ;
 		      }
               
               animation.Stop ("Jump") ;
               animation.Stop ("wJump") ;
               animation.Stop ("Attack_Dup") ;
                // Stopping Attack_Dup first rewinds it, so CrossFade replays it from the start.
                animation.CrossFade( "Attack_Dup" , 0.1f );
                 HasshaOKFlg = false;
              
		     }
	    }
	}

	public virtual void yaHassha () {
		 // A destroyed target compares false here, so a shot whose target is gone is cancelled
		 // with AttackCansel.
		 if(  G_matoObject )
		 {
		  if (!IchiFuji.FinishFlg)
		  {
	         iTween.ShakeRotation(mycamera, iTween.Hash("x", 0.2f , "y", 0.2f,  "delay", 0f , "time", 0.2f ));
	         if( yaFlySound ) audio.PlayOneShot ( yaFlySound );
	           StartCoroutine(YaHashaEffect());
	         GameObject obj = 
	                   (GameObject)Instantiate(ya_00_model,yaStartPoint.transform.position,transform.rotation);
	         obj.transform.LookAt( G_matoObject.transform.position );
	       }
	     }else
	     {
	     	        animation.CrossFade( "AttackCansel" , 0.25f );
	     }
	     // Runs on both branches, reopening aiming even after a cancelled shot or a finished game.
	     HasshaOKFlg = true;
	}

    public virtual IEnumerator YaHashaEffect (){
	       yaHashaEff.emit = true;
	       // Emits for minEnergy seconds, the emitter's shortest particle lifetime.
	       yield return new WaitForSeconds (yaHashaEff.minEnergy);
	       yaHashaEff.emit = false;
    }
	public virtual void Main() {}


}
