/*
 * Drives the player character. Each frame it pins x to 0, moves forward through the
 * CharacterController, and turns left clicks on layer-11 colliders into a ground jump or one air
 * jump. Trigger contacts send hazards to ApplyDamage, death zones to Die, and the goal to a clear
 * sequence. Die and the clear path both set the static FinishFlg, which blocks jumps and damage,
 * then start coroutines that reload the scene or load the next one by name. Health and FinishFlg
 * are static and outlive scene loads, so Start resets them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IchiFuji : MonoBehaviour {
	public float walkSpeed = 3f;
	public float gravity = 20f;
	public float jumpSpeed = 8f;
	public AudioClip jumpSE = default(AudioClip);
	public AudioClip wjumpSE = default(AudioClip);
	public AudioClip touchSE = default(AudioClip);
	public AudioClip asiotoSound = default(AudioClip);
	public AudioClip asiotoSound1 = default(AudioClip);
	public AudioClip hidameSound = default(AudioClip);
	public AudioClip hidameVoice = default(AudioClip);
	public AudioClip DeathVoice = default(AudioClip);
	public AudioClip CleaVoice = default(AudioClip);
	[System.NonSerialized]
	public static int jumpCount = default(int);
	[System.NonSerialized]
	public static bool FinishFlg = default(bool);
	public GameObject mycamera = default(GameObject);
	public GameObject GUIcamera = default(GameObject);
	public GameObject HPbar = default(GameObject);
	public GameObject Nasu = default(GameObject);
	[System.NonSerialized]
	public static float attackPower = 1f;
	[System.NonSerialized]
	public static float attackPowerNow = 1f;
	[System.NonSerialized]
	public static float health = 5;
	[System.NonSerialized]
	public static float maxHealth = 5;
	public ParticleEmitter JumpEffect = default(ParticleEmitter);
	public GameObject deadModelPrefab = default(GameObject);
	private Vector3 velocity;
	public CharacterController controller;
	public GUITexture DAmegeGUI = default(GUITexture);
	public GUITexture ClearGUI = default(GUITexture);
	public GUITexture GameOverGUI = default(GUITexture);
	public IchiFuji() {}
	public virtual void Start() {
		health = maxHealth;
		FinishFlg = false;
		DAmegeGUI.enabled = false;
		ClearGUI.enabled = false;
		GameOverGUI.enabled = false;
	}
	
	public virtual void Update() {
		Vector3 pos = transform.position;
		// Forcing x to 0 keeps movement on a single plane, whatever the controller collides with.
		pos.x = 0;
		transform.position = pos;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Clicks count only when the mouse ray hits a collider on layer 11.
		int layerMask = 1 << 11;
		if (controller.isGrounded) {
			gravity = 80f;
			// A nonzero jumpCount while grounded means the player just landed, so the landing
			// sound, effect and camera shake play once before the count is reset.
			if (jumpCount >= 1) {
				if (touchSE) {
					audio.PlayOneShot(touchSE);
				}
				StartCoroutine_Auto(IchifujiJumpEffect());
				iTween.ShakeRotation(mycamera, iTween.Hash("x", 0.5f, "y", 0.5f, "delay", 0.0f, "time", 0.3f));
				jumpCount = 0;
			}
			// The z speed is walkSpeed squared, so the default 3 gives 9 units per second. This is
			// rebuilt every grounded frame, which also clears leftover vertical speed.
			velocity = new Vector3(0, 0, walkSpeed);
			velocity *= walkSpeed;
			if (Input.GetMouseButtonDown(0) && jumpCount <= 1 && GUI_Hover.GUIHover == false && FinishFlg == false) {
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && FinishFlg == false) {
					// Jumps use the lighter gravity of 20, and landing switches back to 80, so
					// rises are floatier than falls.
					gravity = 20f;
					jumpCount = 1;
					velocity.y = jumpSpeed;
					animation.Stop("Jump");
					animation.CrossFade("Jump", 0.1f);
					if (Nasu.animation.IsPlaying("Attack_Dup") == false) {
						Nasu.animation.Stop("Jump");
						Nasu.animation.CrossFade("Jump", 0.1f);
					}
					if (jumpSE) {
						audio.PlayOneShot(jumpSE);
					}
					StartCoroutine_Auto(IchifujiJumpEffect());
				}
			}
			else {
				animation.CrossFade("Run_Dup", 0.1f);
				Nasu.animation.CrossFade("Idle", 0.1f);
			}
		}
		else {
			// A first jump made in the air, for example after walking off an edge, also sets
			// jumpCount to 2. That leaves no second air jump.
			if (Input.GetMouseButtonDown(0) && jumpCount <= 1 && GUI_Hover.GUIHover == false && FinishFlg == false) {
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && FinishFlg == false) {
					gravity = 20f;
					velocity.y = jumpSpeed;
					animation.Stop("wJump");
					animation.CrossFade("wJump", 0.1f);
					if (Nasu.animation.IsPlaying("Attack_Dup") == false) {
						Nasu.animation.Stop("wJump");
						Nasu.animation.CrossFade("wJump", 0.1f);
					}
					if (wjumpSE) {
						audio.PlayOneShot(wjumpSE);
					}
					StartCoroutine_Auto(IchifujiJumpEffect());
					jumpCount = 2;
				}
			}
		}
		// Gravity builds up velocity.y while airborne. On the ground, the small downward push each
		// frame keeps isGrounded true.
		velocity.y -= gravity * Time.deltaTime;
		controller.Move(velocity * Time.deltaTime);
	}
	
	public virtual IEnumerator ApplyDamage(float damage) {
		if (FinishFlg == true) {
			yield break;
		}
		health -= damage;
		// The HP bar scales by the health fraction, so health 4 of max 5 gives an x scale of 0.8.
		HPbar.transform.localScale = new Vector3(health / maxHealth, 1, 1);
		if (health <= 0) {
			health = 0;
			Die();
		}
		else {
			if (hidameVoice) {
				audio.PlayOneShot(hidameVoice);
			}
		}
		if (hidameSound) {
			audio.PlayOneShot(hidameSound);
		}
		iTween.ShakeRotation(mycamera, iTween.Hash("x", 0.5f, "y", 0.5f, "delay", 0.0f, "time", 0.3f));
		// WaitForSeconds uses scaled time, so at timeScale 0.3 the 0.15-second wait lasts about
		// 0.5 real seconds before normal speed returns.
		Time.timeScale = 0.3f;
		DAmegeGUI.enabled = true;
		yield return new WaitForSeconds(0.15f);
		DAmegeGUI.enabled = false;
		Time.timeScale = 1;
	}
	public virtual void DamageUP(float UPdamage) {
		// The multiplier always applies to the base attackPower, so repeated calls replace the
		// boost instead of stacking it.
		attackPowerNow = attackPower * UPdamage;
	}
	public virtual void Die() {
		GameOverGUI.enabled = true;
		mycamera.audio.Stop();
		FinishFlg = true;
		Nasu.animation.CrossFade("Die", 0.1f);
		if (DeathVoice) {
			audio.PlayOneShot(DeathVoice);
		}
		// Health is static and survives the reload started below, so it is refilled here.
		health = maxHealth;
		StartCoroutine_Auto(GoRestart());
	}
	
	public virtual IEnumerator OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "toge") {
			StartCoroutine_Auto(ApplyDamage(1.0f));
		}
		if (collider.gameObject.tag == "DeathCol" && FinishFlg == false) {
			animation.Stop("Run_Dup");
			Die();
		}
		if (collider.gameObject.tag == "Finish" && FinishFlg == false) {
			PlayerPrefs.SetInt("Score", 1);
			// The flag is set before the wait, so further Finish contacts and damage during the
			// delay are ignored.
			FinishFlg = true;
			yield return new WaitForSeconds(0.5f);
			ClearGUI.enabled = true;
			mycamera.audio.Stop();
			if (CleaVoice) {
				audio.PlayOneShot(CleaVoice);
			}
			StartCoroutine_Auto(GoUpgrade());
		}
	}
	
	public virtual IEnumerator GoRestart() {
		yield return new WaitForSeconds(3.5f);
		Application.LoadLevel(Application.loadedLevel);
	}
	public virtual IEnumerator GoTitle() {
		yield return new WaitForSeconds(3.5f);
		Application.LoadLevel(1);
	}
	public virtual IEnumerator GoUpgrade() {
		yield return new WaitForSeconds(3.5f);
		// A scene name not listed below loads nothing, and the game stays on the clear screen.
		if (Application.loadedLevelName == "map000") {
			Application.LoadLevel("Upgrade1");
		}
		else {
			if (Application.loadedLevelName == "map002") {
				Application.LoadLevel("Upgrade2");
			}
			else {
				if (Application.loadedLevelName == "map003") {
					Application.LoadLevel("Upgrade3");
				}
				else {
					if (Application.loadedLevelName == "map010") {
						Application.LoadLevel("Upgrade4");
					}
					else {
						if (Application.loadedLevelName == "map020") {
							Application.LoadLevel("Upgrade5");
						}
						else {
							if (Application.loadedLevelName == "map030") {
								Application.LoadLevel("PROPE");
							}
						}
					}
				}
			}
		}
	}
	
	public virtual IEnumerator IchifujiJumpEffect() {
		JumpEffect.emit = true;
		// Emission lasts as long as the emitter's shortest particle lifetime.
		yield return new WaitForSeconds(JumpEffect.minEnergy);
		JumpEffect.emit = false;
	}
	public virtual void asioto() {
		if (asiotoSound) {
			audio.PlayOneShot(asiotoSound);
		}
	}
	
	public virtual void asioto1() {
		StartCoroutine_Auto(IchifujiJumpEffect());
		if (asiotoSound1) {
			audio.PlayOneShot(asiotoSound1);
		}
	}
	public virtual void Main() {
		// Update dereferences controller every frame, so it must be set either here or through the
		// public field.
		controller = GetComponent<CharacterController>();
	}
}
