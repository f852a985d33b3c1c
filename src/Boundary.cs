using UnityEngine;

/*
This script defines a simple a simple data structure.  The Boundary class
contains two Vector2's: min and max.  Because the Boundary class can be 
instantiated by the Inspector, the two public variables can be set in the
inspector as well.
*/
////////////////////////////////////////////////////////////////////////
//
//	Boundary
//	移動限界オプションクラス 
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
public class Boundary 
{

	/////////////////////////////////
	//	メンバ変数
	/////////////////////////////////	
	public Vector2 min;
	public Vector2 max;
	

	/// <summary>
	/// Both corners start at zero, an empty range, until set in the Inspector.
	/// </summary>
	public Boundary () {
		min = Vector2.zero;
		max = Vector2.zero;
	}

}
