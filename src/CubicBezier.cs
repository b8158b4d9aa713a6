/*
 * Holds one scalar cubic Bezier: its four control values in mP are converted to power-basis
 * coefficients by Prepare, which must run after mP changes and before Evaluate.
 */
using UnityEngine;




public class CubicBezier {


	public float[] mP = new float[4];

	float[] mPoly = new float[4];


	public void Prepare()
	{
		float[] P = mP;
		float[] Poly = mPoly;
		
		
		Poly[3] = 	     -P[0]+3.0f*P[1]-3.0f * P[2]+ P[3];
		Poly[2] =  3.0f*P[0]-6.0f*P[1]   +3.0f * P[2];
		Poly[1] = -3.0f*P[0]+3.0f*P[1];
		Poly[0] =      P[0];
	}

	public float Evaluate(float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		
		float[] Poly = mPoly;
		
		return Poly[0] +Poly[1]*t + Poly[2]*t2 + Poly[3]*t3;
	}
}
