/*
 * While the jetpack seat is occupied, each frame places headpos at the player's head. seatheight
 * then moves by the local gap between headposref and headpos times deltaTime, shifting toward
 * closing that gap. Leaving the seat zeroes both headpos and seatheight.
 */
using UnityEngine;
using FistVR;
namespace PrineRen
{
    public class AutoAdjustHeight : MonoBehaviour
    {
		public GameObject headpos;
		public GameObject headposref;
		public GameObject seatheight;
		public SpaceJetPack sjp;
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			if(sjp.is_inseat)
			{
				headpos.transform.position = GM.CurrentPlayerBody.Head.gameObject.transform.position;
				// The step is proportional to the gap, e.g. a 0.3 gap over a 0.01-second frame
				// moves the seat 0.003.
				seatheight.transform.localPosition = new Vector3 (seatheight.transform.localPosition.x + (headposref.transform.localPosition.x - headpos.transform.localPosition.x) * Time.deltaTime,
				seatheight.transform.localPosition.y + (headposref.transform.localPosition.y - headpos.transform.localPosition.y) * Time.deltaTime,
				seatheight.transform.localPosition.z + (headposref.transform.localPosition.z - headpos.transform.localPosition.z) * Time.deltaTime);
				}
				else
				{
					headpos.transform.localPosition = new Vector3(0,0,0);
					seatheight.transform.localPosition = new Vector3(0,0,0);
				}
		}
	}
}
