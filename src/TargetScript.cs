/*
 * Moves one target along a curve or along a straight path with constant acceleration, and removes
 * it once its path ends or it leaves the screen. FruitSetup carries spawn parameters into DoSetup,
 * which must run before FixedUpdate because FixedUpdate reads the curve, speed multiplier and
 * level it stores. After a collision, physics drives the body for 0.3 s. It then blends back onto
 * the curve along a per-axis cubic Bezier over 1.5 s. Each target adds itself to the level's
 * mTargets list and takes itself off in Destroy.
 */
using UnityEngine;
using System;

public class TargetScript : MonoBehaviour {

	public class FruitSetup {
		public FruitList.Fruit mFruit;
		public LinearCurve mCurve;
		public Quaternion mInitRotation = Quaternion.identity;
		public Vector3 mAngularVel = Vector3.zero;
		public Matrix4x4 mCurveMatrix = Matrix4x4.identity;
		public float mSpeedMul;
		public float mTimeToStart;
		public int mValue;
		public LevelBaseScript.FruitGroup mGroup;
		public Vector2 mStartViewPortPosition;
		public Vector3 mInitVelocity;
		public Vector3 mAccel;

	
		/// <summary>
		/// Composes translate(rp) * rotate(angle) * translate(-rp), so the curve turns about the
		/// viewport point (rotvx, rotvy) mapped to the game plane. It then adds the game-plane
		/// shift of viewport (tvx, tvy) measured from the viewport origin.
		/// </summary>
		public void SetMatrix (float tvx, float tvy, float angle, float rotvx, float rotvy) {
			Vector3 rp = PlayerScript.ViewPort2GamePlane (new Vector3 (rotvx, rotvy, 0f));
			Quaternion rot = Quaternion.AngleAxis(angle, new Vector3(0f, 0f, 1f));
			Matrix4x4 mat = Matrix4x4.TRS(rp, rot, Vector3.one);
			Matrix4x4 m2 = Matrix4x4.identity;
			m2.SetColumn(3, new Vector4(-rp.x, -rp.y, -rp.z, 1f));
			Vector3 offset = PlayerScript.ViewPort2GamePlane (new Vector3 (tvx, tvy, 0f)) - PlayerScript.ViewPort2GamePlane (new Vector3 (0f, 0f, 0f));
			mCurveMatrix = mat * m2;
			mCurveMatrix.m03 += offset.x;
			mCurveMatrix.m13 += offset.y;
			mCurveMatrix.m23 += offset.z;
		}
		
		public static Quaternion RandomRotation()
		{
			return Quaternion.AngleAxis(UnityEngine.Random.value*360.0f, RandomAxis());
		}
		
		public static Vector3 RandomAxis() {
			// Each component lies in [-0.5, 0.5] before normalizing.
			Vector3 axis = new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value) - Vector3.one * 0.5f;
			axis.Normalize();
			return axis;
		}
	}

	private LinearCurve mCurve;
	
	public Vector3 mCenterOffset;
	public GameObject mExplosion;
	public Color mScoreColor;
	float mHits;
	private Vector3 mAccel;
	private float mSpeedMul;
	private float mPathLength;
	private float mLife;
	private float mStartTime;
	private float mLastCollisionTime;
	private CubicBezier[] mBezier;
	private Vector3 mReturnSpeed;
	private Vector3 mReturnPosition;
	private LevelBaseScript mLevel;
	private FruitList.Fruit mFruitType;
	private Matrix4x4 mCurveMatrix;

	private int mValue;

	public LevelBaseScript.FruitGroup mGroup;

	
	// Use this for initialization
	void Start () {
	
	}

	public void Hit () {
		mLevel.TargetHit (GetValue ());
	}

	public int GetValue () {
		return mValue;
	}

	/// <summary>
	/// mCurve, mCurveMatrix and mSpeedMul must be assigned before GetCurvePosition(0f) is called
	/// below.
	/// </summary>
	public void DoSetup (LevelBaseScript level, FruitSetup fs) {
		mStartTime = Time.fixedTime;
		mValue = fs.mValue;
		mLevel = level;
		mFruitType = fs.mFruit;
		mLevel.mTargets.Add(this);
		mGroup = fs.mGroup;
		mCurve = fs.mCurve;
		mCurveMatrix = fs.mCurveMatrix;
		mSpeedMul = fs.mSpeedMul;
		rigidbody.drag = 0f;
		rigidbody.angularVelocity = fs.mAngularVel * 5f;
		rigidbody.angularDrag = 0.15f;
		float m = 0.3f;
		rigidbody.inertiaTensor = new Vector3 (m, m, m);

		if (mCurve == null) {
			transform.position = PlayerScript.ViewPort2GamePlane(fs.mStartViewPortPosition);
			rigidbody.velocity = fs.mInitVelocity;
			mAccel = fs.mAccel;
		} else {
			transform.position = GetCurvePosition(0f);
			transform.rotation = fs.mInitRotation;
		}
		rigidbody.position = transform.position;
		// A value far in the past makes FixedUpdate take the curve-following branch from the first
		// step.
		mLastCollisionTime = -1000f;
		mBezier = new CubicBezier[3];
		// The random factor ranges from 0.95 to 1.2 times the level scale.
		transform.localScale *= mLevel.GetScale () * (0.95f + 0.25f * UnityEngine.Random.value);
		for (int i = 0; i < 3; i++) {
			mBezier[i] = new CubicBezier();
		}
	}

	public FruitList.Fruit GetFruitType() {
		return mFruitType;
	}

	void OnCollisionEnter (Collision c) {
		mLastCollisionTime = GetMyTime ();
	}
	
	// Update is called once per frame
	void Update () {
		 
	}

	/// <summary>
	/// A negative multiplier plays the curve backwards from its end. For example, with total 4,
	/// multiplier -2 and time 1, the curve time is 4 - 2 = 2. mCenterOffset is turned into world
	/// space, so the object's centre rides the curve.
	/// </summary>
	public Vector3 GetCurvePosition(float mytime) {
		if (mSpeedMul >= 0) {
			return mCurveMatrix.MultiplyPoint (mCurve.GetPosition (mytime * mSpeedMul)) + transform.localToWorldMatrix.MultiplyVector(mCenterOffset);
		} else {
			return mCurveMatrix.MultiplyPoint (mCurve.GetPosition (mCurve.GetTotalTime() + mytime * mSpeedMul)) + transform.localToWorldMatrix.MultiplyVector(mCenterOffset);
		}
	}

	public LinearCurve GetLinearCurve(out float starttime) {
		starttime = mStartTime;
		return mCurve;
	}

	private void SetCubicBezier (float alpha, Vector3 p1, Vector3 v1, Vector3 p2, Vector3 v2) {
		for (int i = 0; i < 3; i++) {
			SetCubicBezier (i, alpha, p1[i], v1[i], p2[i], v2[i]);
		}		
	}

	/// <summary>
	/// Hermite to Bezier: inner points are p ± v/(3*alpha). With alpha = 1/1.5, P1 = p1 + 0.5*v1,
	/// so velocities match while the parameter advances alpha per second.
	/// </summary>
	private void SetCubicBezier (int dim, float alpha, float p1, float v1, float p2, float v2) {
		mBezier[dim].mP[0] = p1;
		mBezier[dim].mP[3] = p2;
		mBezier[dim].mP[1] = v1 / (3 * alpha) + p1;
		mBezier[dim].mP[2] = -v2 / (3 * alpha) + p2;
		mBezier[dim].Prepare ();
	}

	private float GetMyTime () {
		return Time.fixedTime - mStartTime;
	}

	/// <summary>
	/// Unregisters first so the level keeps no reference to a destroyed target.
	/// </summary>
	public void Destroy () {
		mLevel.mTargets.Remove(this);
		Destroy (gameObject);
	}

	void FixedUpdate () {
		Vector3 position = Vector3.zero;
		float blendingDuration = 1.5f;
		float startBlendingTime = 0.3f;
		if (mCurve != null) {
			// Within 0.3 s of a hit, physics moves the body freely. Its state is captured as the
			// blend start.
			if (GetMyTime () - mLastCollisionTime < startBlendingTime) {
				mReturnPosition = rigidbody.position;
				mReturnSpeed = rigidbody.velocity;
			} else if (GetMyTime () - mLastCollisionTime > startBlendingTime + blendingDuration) {
				// The path ends at total time / |multiplier|. For example, 6 / 2 = 3 s.
				if (GetMyTime () > mCurve.GetTotalTime () / Mathf.Abs (mSpeedMul)) {
					if (mGroup != null) {
						mGroup.Missed ();
					}
					Destroy ();
					return;
				}
				position = GetCurvePosition(GetMyTime ());
				Vector3 rel = position - rigidbody.position;
				// Sets velocity so the body reaches the curve point in exactly one physics step.
				rigidbody.velocity = (rel ) / Time.fixedDeltaTime;
			} else {
				float target = mLastCollisionTime + blendingDuration + startBlendingTime;
				float alpha = 1f / blendingDuration;
				position = GetCurvePosition(target);
				// The tangent is scaled by mSpeedMul because curve time advances at that rate.
				float curvetime = mSpeedMul >= 0 ? target * mSpeedMul : mCurve.GetTotalTime() + target * mSpeedMul;
				Vector3 tspeed = mCurveMatrix.MultiplyVector (mCurve.GetSpeed3At (curvetime)) * mSpeedMul;
				SetCubicBezier (alpha, mReturnPosition, mReturnSpeed, position, tspeed);
				float param = (GetMyTime() - mLastCollisionTime - startBlendingTime)/blendingDuration;
				if (param > 1f) {
					param = 1f;
				}
				for (int i = 0; i < 3; i++) {
					position[i] =  mBezier[i].Evaluate(param);
				}
				Vector3 rel = position - rigidbody.position;
				rigidbody.velocity = (rel) / Time.fixedDeltaTime;
			}
		} else {
			// delta is positive only outside the viewport, by how far past the nearest edge.
			Vector3 vpp = Camera.main.WorldToViewportPoint (rigidbody.position);
			float delta = Mathf.Max(new float[]{-vpp.x, -vpp.y, vpp.x - 1f, vpp.y - 1f});
			Vector3 rel = rigidbody.position - PlayerScript.ViewPort2GamePlane (Vector3.zero);
			// Removes the target only after 0.25 s, when it is more than 0.07 viewport units
			// outside the view and both moving and placed along the acceleration direction.
			if (GetMyTime () > 0.25 && delta > 0.07 && Vector3.Dot (rigidbody.velocity, mAccel) > 0f && Vector2.Dot (rel, mAccel) > 0.0f) {
				if (mGroup != null) {
					mGroup.Missed ();
				}
				Destroy ();
			} else {
				// Drag is zero, so acceleration is integrated by hand here.
				rigidbody.velocity += mAccel * Time.fixedDeltaTime;
			}
		}
	}
}
