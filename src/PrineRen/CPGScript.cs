/*
 * On every physics step, HR is enabled while the seat reports a hand and disabled while it
 * doesn't.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class CPGScript : MonoBehaviour
    {
        public AircraftSeat seat;
        public HeadRotate HR;

        void Start()
        {
        }

        void FixedUpdate()
        {
            if(seat.hand != null){
                HR.enabled = true;
            }
            if(seat.hand == null){
                HR.enabled = false;
            }
        }
    }
}
