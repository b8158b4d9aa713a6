/*
 * Pooled projectile whose inactive state means ready. Fire activates and launches it, FixedUpdate
 * deactivates it 3 s later, and hitting a target scores it, plays a squash effect and destroys the
 * target.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {
	
	public PlayerScript mSlingShot;
	public float mFireTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual Vector3 GetAnchorPosLocal () {
		return new Vector3 (0f, -1f, 0f);
	}
	void FixedUpdate () {
		if (gameObject.active && (Time.fixedTime - mFireTime) > 3.0f) {
			ReturnToSlingShot ();
		}
	}

	public virtual void Fire(Vector3 pos, Quaternion rot, Vector3 vel) {
		transform.position = pos;
		transform.rotation = rot;
		rigidbody.angularVelocity = Vector3.zero;
		gameObject.active = true;
		rigidbody.velocity = vel;
		mFireTime = Time.fixedTime;
	}

	void OnCollisionEnter (Collision c) {
		// Hit is called before target.Destroy, while the target is still registered.
		TargetScript target = c.gameObject.GetComponent<TargetScript> ();
		if (target != null) {
			target.Hit ();
			MainScript.PlaySquash (target.transform.position);
			target.Destroy ();
		}
	}

	public void ReturnToSlingShot() {
		gameObject.active = false;
	}

	public virtual void Setup (PlayerScript s) {
		gameObject.active = false;
		mSlingShot = s;
	}

	public virtual bool IsReady() {
		return !gameObject.active;
	}

}
