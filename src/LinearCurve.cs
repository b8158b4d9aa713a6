/*
 * Turns sampled points and speeds into a polyline timed by speed, where each segment takes its
 * length divided by the speed at its start point. Cumulative time and distance lists are built in
 * Init, and every lookup by time binary-searches the time list, then blends linearly inside the
 * found segment. Colliding steps two such curves together over their shared time range to test
 * whether two moving spheres of given radii come within touching distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinearCurve {


	List<Vector3> mPointList;
	List<Vector3> mDirList;

	List<float> mSpeedList;

	List<float> mTimeList;
	List<float> mDistanceList;

    float mMaxSpeed;

    public static bool Colliding(LinearCurve c1, float starttime1, float radius1, LinearCurve c2, float starttime2, float radius2)
    {
        float COLLISION_EPSILON = 0.02f;

        // The gap between the two movers can shrink no faster than the sum of their top speeds, so
        // gap times this inverse is a span in which they cannot touch.
        float inversemaxspeed = 1f / (c1.GetMaxSpeed() + c2.GetMaxSpeed());
        float combined_radius = radius1 + radius2;

        // Curve 2 is read at curve 1 time plus dt; for example, start times 3 and 1 give dt = 2,
        // so curve 1 time 0 maps to curve 2 time 2.
        float dt = starttime1 - starttime2;


        // c1 - c2 +dt
        float start_check = Mathf.Max(0f,-dt);
        // The check starts where curve 2 time is not negative and ends where either curve runs
        // out.
        float end_check = Mathf.Min(c1.GetTotalTime(), c2.GetTotalTime() - dt);

        float checkpos = start_check;

        // After 1000 steps the test gives up and reports no collision.
        int maxit= 1000;
        int it = 0;
        while (checkpos <= end_check)
        {
            it ++;
            if (it > maxit)
            {
                return false;
            }

            Vector3 p1 = c1.GetPosition(checkpos);
            float checkpos2 = checkpos + dt;
            Vector3 p2 = c2.GetPosition( checkpos2 );

            float distance = Vector3.Distance(p1, p2) - combined_radius;

            if (distance <= 0f)
                return true;

            // The step is at least 0.02 so tiny gaps still advance; for example, a gap of 1 with
            // top speeds 2 and 3 gives a step of 0.2.
            float optimalstep = Mathf.Max( distance * inversemaxspeed , COLLISION_EPSILON);

                checkpos += optimalstep ;


        }


        return false;
    }

	public void Init(BezierCurve bc, float res)
	{
		List<Vector3> positions = new List<Vector3>();
		List<float> speeds = new List<float>();
		bc.Linearize(positions, speeds, res);
		
		Init(positions, speeds);
	}

    void Init(List<Vector3> pointlist, List<float> speedlist)
	{
		mPointList = pointlist;
		mSpeedList = speedlist;

		mDistanceList = new List<float>();
		mTimeList = new List<float>();
		mDirList = new List<Vector3>();

		float distance = 0f;
		float time = 0f;

		mTimeList.Add(0);
		mDistanceList.Add(0);


        if (speedlist.Count > 0)
        {
             mMaxSpeed = speedlist[0];
        }
        else mMaxSpeed = 0f;
         

		for (int i=1; i<mPointList.Count; i++)
		{
			mDirList.Add(mPointList[i] - mPointList[i-1]);
            // Each segment's duration uses the speed stored at its start point.
            time += mDirList[i-1].magnitude / mSpeedList[i-1];
			distance += mDirList[mDirList.Count-1].magnitude;

			mTimeList.Add(time);
			mDistanceList.Add(distance);

            mMaxSpeed = Mathf.Max(mMaxSpeed, speedlist[i]);
		}

		// The last direction is repeated so the list has one entry per point and the final point
		// can be indexed by GetSpeed3At.
		mDirList.Add(mDirList[mDirList.Count-1]);

	}


	public Vector3 GetSpeed3At(float time)
	{
		int index;
		float segpos;
		
		GetSegmentAtTime(time, out index, out segpos);
		
		return mDirList[index].normalized * mSpeedList[index];
	}

    public float GetMaxSpeed()
    {
        return mMaxSpeed;
    }


	public float GetTotalLength()
	{
		return mDistanceList[mTimeList.Count-1];
	}


	public float GetTotalTime()
	{
		return mTimeList[mTimeList.Count-1];
	}

	// segmented binary search
	void GetSegment(float param, out int index, out float segpos,
	                            List<float> paramlist)
	{
		
		// this code searchs for the interval where param lies, using a binary search.
		int low = 0;
		int high = mTimeList.Count-1;
		
		// A param at or beyond the last value maps to the last index with segpos 0.
		if (param >= paramlist[paramlist.Count - 1]) {
			index = paramlist.Count - 1;
			segpos = 0f;
			return;
		}
		
		while (low != high)
		{
			// Rounding the split up makes low always advance, so the loop ends on the largest
			// index whose value is not above param; for example, times 0, 1, 3 with param 2 give
			// index 1 and segpos 0.5.
			int split = ((low + high + 1) / 2);
			
			if (paramlist[split] <= param) {
				low = split;
			} else {
				high = split - 1;
			} 
		}
		
		
		index = low;
		
		if (low == paramlist.Count - 1)  {
			
			segpos = 0f;
		}
		else
		{
			float paramleft = paramlist[low];
			float paramright = paramlist[low+1];
			
			float paramrange = paramright - paramleft;
			
			// Equal neighbouring values give a zero-length interval, which is mapped to segpos 0
			// instead of being divided by.
			if (paramrange==0)
			{
				segpos =0;
			}
			else
			{
				segpos = (param - paramleft)/ paramrange;
			}
		}
		
	}
	
	public void GetSegmentAtTime(float time, out int index, out float segpos )
	{
		GetSegment( time, out index, out segpos, mTimeList);
	}

	public Vector3 GetPosition(float time)
	{
		int index;
		float segpos;
		
		GetSegmentAtTime(time, out index, out segpos);
		
		int maxind = mPointList.Count - 1;
		// The last point has no successor to blend with, so it is returned as is.
		if (index == maxind)
			return mPointList[maxind];
			
		return  mPointList[index]*(1f-segpos) + mPointList[index+1]*segpos;
	}
	

}
