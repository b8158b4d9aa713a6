/*
 * Runs four scalar cubic Beziers side by side, one per Vector4 component, so a curve of position
 * plus speed is evaluated component-wise; control points written through Set(int, Vector4) need
 * Prepare before Evaluate4.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubicBezier4 {




	CubicBezier[] mBezier ;

	public CubicBezier4()
	{
		mBezier = new CubicBezier[]{new CubicBezier(), new CubicBezier(), new CubicBezier(), new CubicBezier()};


	}

	public void Set(Vector4 p1, Vector4 dir1, Vector4 p2, Vector4 dir2)
	{
		Set(0,p1);
		Set(1,p1 + dir1);
		Set(2,p2 - dir2);
		Set(3,p2);

		Prepare();
	}

	public void Set(int p, Vector4 v)
	{
		for (int i=0; i<4; i++)
		{
			// Control point p is written into the same slot of each of the four component curves.
			mBezier[i].mP[p] = v[i];
		}
	}

	public void Prepare()
	{
		for (int i=0; i<4; i++)
		{
			mBezier[i].Prepare();
		}
	}

	public Vector4 Evaluate4(float t)
	{
		Vector4 res = Vector4.zero;
		for (int i=0; i<4; i++)
		{
			res[i] = mBezier[i].Evaluate(t);
		}

		return res;
	}


	public void Linearize(List<Vector3> poslist, List<float> speedlist, int pieces, bool addlast)
	{
		// Samples t = i/pieces; for example, pieces 4 gives t 0, 0.25, 0.5 and 0.75, and addlast
		// appends t = 1.
		float ip = 1f/pieces;

		int num = pieces;
		if (addlast)
			num ++;


		for (int i=0; i<num; i++)
		{
			float t = i*ip;

			Vector4 eval = Evaluate4(t);
			MonoBehaviour.print("Eval:" + eval + "ip:" + ip);
			poslist.Add(eval);
			speedlist.Add(eval[3]);



		}




	}

}
