using UnityEngine;

/*
This script shows how to create an oblique near-plane. This is useful if you
want to create reflections in a floor or other surface, by putting the surface
as the near-plane.

To use this script:
1) Create a pair of planes, one for the floor, the other for the reflections.
2) Create a normal perspective camera, then attach the ObliqueNear script.
3) Drag the empty object (not the actual plane) to the 'plane' slot of the ObliqueNear script.
*/

////////////////////////////////////////////////////////////////////////
//
//	ObliqueNear
//	投影法オプションクラス 
//
////////////////////////////////////////////////////////////////////////
[ System.Serializable ]
public class ObliqueNear : MonoBehaviour {

	public Transform plane;

	////////////////////////////////////////////////////////////////////////
	//
	//	CalculateObliqueMatrix
	//	Obliqueマトリックス計算 
	//
	////////////////////////////////////////////////////////////////////////
	public virtual Matrix4x4 CalculateObliqueMatrix (Matrix4x4 projection, Vector4 clipPlane) {
	    // Corner of the clip volume on the far side of the plane, picked by the signs of the
	    // plane's x and y, mapped back to camera space.
	    Vector4 obliqueNearPlanePosition = projection.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1.0f, 1.0f);
		// Scales the plane so its dot product with that corner is 2. A plane passing through the
		// corner would divide by zero.
		Vector4 newClipPlane = clipPlane * (2.0f / (Vector4.Dot (clipPlane, obliqueNearPlanePosition)));
		// Row 2 becomes the scaled plane minus row 3, which makes the given plane the near clip
		// plane.
		projection[2] = newClipPlane.x - projection[3];
		projection[6] = newClipPlane.y - projection[7];
		projection[10] = newClipPlane.z - projection[11];
		projection[14] = newClipPlane.w - projection[15];
		return projection;
	}

	////////////////////////////////////////////////////////////////////////
	//
	//	OnPreCull
	//	オブジェクトカリング行動 
	//
	////////////////////////////////////////////////////////////////////////
	public virtual void OnPreCull() {
		Matrix4x4 perspective = camera.projectionMatrix;
		
		Matrix4x4 viewSpace = camera.worldToCameraMatrix;
		Vector3 cameraSpacePlanePos = viewSpace.MultiplyPoint (plane.position);
		// The normal always points down; only the plane object's position is used, never its
		// rotation.
		Vector3 cameraSpacePlaneNormal = viewSpace.MultiplyVector (-Vector3.up);
	    cameraSpacePlaneNormal.Normalize();
	    
		Vector4 planeNormal = cameraSpacePlaneNormal;
		// With w = -n·p, points x on the plane satisfy n·x + w = 0.
		planeNormal.w = -Vector3.Dot (cameraSpacePlaneNormal, cameraSpacePlanePos);
		
		camera.projectionMatrix = CalculateObliqueMatrix (perspective, planeNormal);
	}

	public virtual void Main() {}
}
