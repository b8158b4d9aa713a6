/*
 * Builds a piecewise cubic curve through added points and samples it at a fixed step. AddPoint
 * records each point with its tangent and a speed, Prepare turns every consecutive pair into one
 * four-component segment whose fourth component is speed, and Linearize then samples those
 * segments, so Prepare must run after all points are added.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierCurve {


	 List<CubicBezier4> mSegments = new List<CubicBezier4>();
	
	 List<Vector3> mPoints = new List<Vector3>();
	 List<Vector3> mTangents = new List<Vector3>();
	List<float> mPointsSpeed = new List<float>();


	public void AddPoint(Vector3 v, Vector3 tangent, float speed)
	{
		mPoints.Add(v);
		mTangents.Add(tangent);
		mPointsSpeed.Add(speed);
	}
	
	static Vector4 ToVector4(Vector3 v, float speed)
	{
		return new Vector4(v.x,v.y,v.z,speed);
	}
	
	public void Prepare()
	{
		// n added points give n-1 segments, one per consecutive pair; with fewer than two points
		// no segment is built.
		for (int i=0; i<mPoints.Count-1; i++)
		{
			CubicBezier4 bez = new CubicBezier4();
			
			// Both inner control points carry the mean of the two end speeds, for example 2 and 4
			// give 3.
			float speed = (mPointsSpeed[i] + mPointsSpeed[i+1])*0.5f;
			
			bez.Set(0,ToVector4(mPoints[i],mPointsSpeed[i]));
			bez.Set(1,ToVector4(mPoints[i]+mTangents[i],speed));
			bez.Set(2, ToVector4(mPoints[i+1]-mTangents[i+1],speed));
			bez.Set(3,ToVector4(mPoints[i+1],mPointsSpeed[i+1]));
			bez.Prepare();
			
			mSegments.Add(bez);
		}
	}
	
	// t from 0 to size
	Vector4 GetPoint(float t)
	{
		// The integer part selects the segment and the remainder is the local parameter, so t =
		// 2.25 evaluates segment 2 at 0.25.
		int index = Mathf.FloorToInt(t);
		
		if (index >= mSegments.Count)
			return mSegments[mSegments.Count].Evaluate4(1f);
		
		return mSegments[index].Evaluate4(t-index);
		
	}
	
	public void Linearize(List<Vector3> points, List<float> speeds, float deltat)
	{
		float count = mSegments.Count;
		
		// The loop stops before t reaches the segment count, so with exact steps two segments and
		// deltat 0.5 give samples at 0, 0.5, 1 and 1.5.
		for (float i=0f; i<count ; i += deltat)
		{
			Vector4 v = GetPoint(i);
			points.Add(v);
			speeds.Add(v.w);
		}
	}

}
