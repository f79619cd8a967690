/*
 * Does the same seat fitting, driven by AircraftSeat in physics steps, but only for the first 5
 * seconds after sitting. lasttime counts down while seated and stops the adjustment at zero.
 * Leaving the seat restores 5 and zeroes headpos and seatheight.
 */
using UnityEngine;
using FistVR;
namespace PrineRen
{
    public class AutoAdjustHeight2 : MonoBehaviour
    {
		public GameObject headpos;
		public GameObject headposref;
		public GameObject seatheight;
		public AircraftSeat acs;
		public float lasttime= 5;
		void Start () {
		}
		
		void FixedUpdate () {
			if(acs.is_inseat)
			{
				if(lasttime >0)
				{
				lasttime -= Time.deltaTime;
				headpos.transform.position = GM.CurrentPlayerBody.Head.gameObject.transform.position;
				// The step is proportional to the gap, e.g. a 0.2 gap with a 0.02-second step
				// moves the seat 0.004.
				seatheight.transform.localPosition = new Vector3 (seatheight.transform.localPosition.x + (headposref.transform.localPosition.x - headpos.transform.localPosition.x) * Time.deltaTime,
				seatheight.transform.localPosition.y + (headposref.transform.localPosition.y - headpos.transform.localPosition.y) * Time.deltaTime,
				seatheight.transform.localPosition.z + (headposref.transform.localPosition.z - headpos.transform.localPosition.z) * Time.deltaTime);
				}
			}
			else
			{
				lasttime = 5;
				headpos.transform.localPosition = new Vector3(0,0,0);
				seatheight.transform.localPosition = new Vector3(0,0,0);
			}
		}
	}
}
