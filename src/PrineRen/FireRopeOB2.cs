/*
 * Links the receiver's sear to rot's local x angle: strictly between 25 and 75 degrees the sear is
 * released, and below 25 or above 75 it is engaged.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class FireRopeOB2 : MonoBehaviour
    {
        public OpenBoltReceiver OB;
        public GameObject rot;
        void Start()
        {
        }
        void FixedUpdate()
        {
            if(rot.transform.localEulerAngles.x > 25 && rot.transform.localEulerAngles.x < 75){
                OB.ReleaseSeer();
                return;
            }
            // An angle of exactly 25 or 75 matches neither test, so the sear keeps its last state.
            if(rot.transform.localEulerAngles.x < 25 || rot.transform.localEulerAngles.x > 75){
                OB.EngageSeer();
            }
        }

    }
}
