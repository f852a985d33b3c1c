/*
 * When a collider tagged Player enters this trigger, this object is destroyed and deadModelPrefab
 * is spawned at its position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class Hardle : MonoBehaviour {
	public GameObject deadModelPrefab = default(GameObject);
	public Hardle() {}
	public virtual void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "Player") {
			ApplyDamage();
		}
	}
	public virtual void ApplyDamage() {
		Destroy(this.gameObject);
		Instantiate(deadModelPrefab, this.transform.position, this.transform.rotation);
	}
	public virtual void Main() {
	}
}
