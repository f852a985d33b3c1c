/*
 * Arrow target that breaks when hit: on a trigger contact with an object tagged "ya" it destroys
 * itself and spawns deadModelPrefab at its own position and rotation.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////
//
//	Target
//	的用クラス
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
public class Target : MonoBehaviour {


	/////////////////////////////////
	//	メンバ変数
	/////////////////////////////////
	 public GameObject deadModelPrefab;

    //////////////////////////////
    // トリガ接触処理
    // トリガと接触した時に
    // トリガーを発動する
    //////////////////////////////
    public virtual  void OnTriggerEnter ( Collider collider )
    {
       if(collider.gameObject.tag == "ya"  ) ApplyDamage();
    }

    /////////////////////////////////
    //  被ダメージ処理
    /////////////////////////////////
    public virtual  void ApplyDamage () {
        
        // Destroy takes effect at the end of the frame, so transform is still readable by the
        // Instantiate that follows.
        Destroy ( gameObject );
        Instantiate ( deadModelPrefab,transform.position,transform.rotation);
       
    }

	public virtual void Main() {}
}
