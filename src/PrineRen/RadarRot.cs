/*
 * Drives a sweep pattern. X moves back and forth between 1 and 5 at 3 units per second. Each time
 * X returns to the low end, Y steps up by one and wraps from 4 back to 0. The two values become
 * the local z of Xref and Yref.
 */
using UnityEngine;

namespace PrineRen
{
    public class RadarRot : MonoBehaviour
    {
		public GameObject Xref;
		public GameObject Yref;
		public float X = 3;
		public float Y = 2;
		public bool up = true;
		void Start () {
		
		}
		
		void FixedUpdate () {
			if(up)
			{
			X += 3 * Time.deltaTime;
			}
			else if(!up)
			{
			X -= 3 * Time.deltaTime;
			}
			if(X > 5)
			{
				X = 5;
				up = false;
			}
			else if(X < 1)
			{
				Y++;
				X = 1;
				up = true;
			}
			if(Y > 4)
			{
				Y = 0;
			}
			Xref.transform.localPosition = new Vector3 (0,0,X);
			Yref.transform.localPosition = new Vector3 (0,0,Y);
		}
	}
}
