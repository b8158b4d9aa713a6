/*
 * Makes an object sway by rotating it around a random axis in the XY plane on top of the rotation
 * it had at Start, with a random phase, a swing of 5 to 8 degrees and a period of 3 to 6 seconds.
 */
using UnityEngine;

public class PlantMovement : MonoBehaviour {


	Quaternion mRotation;
	Vector3 mPosition, mScale;
	float mPlantTime;
	
	float mShift;
	float mAmp;
	float mPeriod;
	
	Vector3 mAxis;

	// Use this for initialization
	void Start () {
		mRotation = transform.rotation;
		mPosition = transform.position;
		mScale = transform.localScale;
		
		
		mShift = Random.value * Mathf.PI * 2;
		mAmp = Random.value * 3f +5f;
		mPeriod = Random.value * 3f + 3f;


		mAxis = new Vector3(-0.5f + Random.value, -0.5f + Random.value, 0f);
		mAxis.Normalize();
	}
	
	// Update is called once per frame
	void Update () {
		mPlantTime += Time.deltaTime;
		
		transform.rotation = 
			Quaternion.AngleAxis(Mathf.Sin(Time.time* Mathf.PI*2/mPeriod + mShift) * mAmp,mAxis) * mRotation;
	}
}
