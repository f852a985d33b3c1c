/*
 * Shows the title scene until a click loads scene index 2 or 146.3 seconds pass and load the scene
 * named PROPE, whichever comes first.
 */
using UnityEngine;
using System.Collections;

////////////////////////////////////////////////////////////////////////
//
//	Title
//	タイトルシーン用クラス
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
public class title : MonoBehaviour {
	
    //////////////////////////////
    // 起動時の処理
    //////////////////////////////
    public virtual IEnumerator Start ()
    {
        yield return new WaitForSeconds ( 146.3f );
        Application.LoadLevel ( "PROPE" );
    }

    
	// Update is called once per frame
	public virtual  void Update ()
    {
        if ( Input.GetMouseButtonDown ( 0 )) Application.LoadLevel (2);
        
    }
	public virtual void Main() {}
}
