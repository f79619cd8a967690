/*
 * On every physics step, HR1's headGEO is set to the named camera and SJ is linked to the named
 * gun's Rigidbody while that gun exists. TAS is moved onto the campos object, and both head
 * rotators are active only while the seat holds a hand.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class PilotScript : MonoBehaviour
    {
        public AircraftSeat seat;
        public HeadRotate HR1, HR2;
        public SpringJoint SJ;
        public GameObject TAS;
        public string targetGun = "AH64CannonX(Clone)";
        public string targetcam = "AH64IRSTLowerX(Clone)";
        public string campos = "AH64IRSTCAMPOS";

        void Start()
        {
        }

        void FixedUpdate()
        {
            if(GameObject.Find(targetGun) != null){
                // These are reassigned on every step, so they follow whichever objects currently
                // carry those names.
                HR1.headGEO = GameObject.Find(targetcam);
                SJ.connectedBody = GameObject.Find(targetGun).GetComponent<Rigidbody>();
            }
            if(GameObject.Find(campos) != null){
                TAS.transform.position = GameObject.Find(campos).transform.position;
                TAS.transform.eulerAngles = GameObject.Find(campos).transform.eulerAngles;
            }

            if(seat.hand != null){
                HR1.activate = true;
                HR2.activate = true;
            }
            if(seat.hand == null){
                HR1.activate = false;
                HR2.activate = false;
            }
        }
    }
}
