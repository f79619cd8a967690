/*
 * Fires the open-bolt gun on every frame that the trigger object's local z is at or beyond 0.1.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class FireRopeOB : MonoBehaviour
    {
		public OpenBoltReceiver gun;
		public GameObject trigger;
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(trigger.transform.localPosition.z >= 0.1f)
			{
				gun.Fire();
			}
		}
	}
}
