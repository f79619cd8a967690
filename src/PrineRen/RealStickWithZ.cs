/*
 * Drives three joystick pivot objects from the position and yaw of the hand holding the stick
 * object. While the stick is held, the hand is reparented under stickspace so its local position
 * and angles are measured in stick space: yaw feeds joystickZ, local z feeds joystickX pitch and
 * local x feeds joystickY. On release the hand goes back under the holder's rig and all three
 * pivots return to the middle of their ranges.
 */
using FistVR;
using UnityEngine;

namespace PrineRen {
    public class RealStickWithZ : MonoBehaviour{
        public GameObject joystickZ;
        public GameObject joystickX;
        public GameObject joystickY;

        public FVRInteractiveObject stickobj;
        private FVRViveHand right;
        private GameObject rightHand = null;

        public Vector3 velx = Vector3.zero;
        private float stickXmove;
        public Vector3 vely = Vector3.zero;
        private float stickYmove;

        private GameObject player;
        public GameObject stickspace;

        private void Start () {}

        private void Update() {

            if (stickobj.m_isHeld == true) {
                // A hand that takes the stick from the other one sends that one back to the rig.
                if (rightHand != null && right != stickobj.m_hand) {
                    rightHand.transform.parent = player.transform;
                }
                right = stickobj.m_hand;
                rightHand = right.gameObject;

                if (right != null || rightHand != null) {
                    player = right.MovementManager.gameObject;
                    rightHand.transform.parent = stickspace.transform;
                }

                // Hand yaw is copied only inside 5 to 45 degrees, and the next two checks hold
                // joystickZ in that same band.
                if (rightHand.transform.localEulerAngles.y <= 45 &&
                    rightHand.transform.localEulerAngles.y >= 5) {
                    joystickZ.transform.localEulerAngles = new Vector3(0, rightHand.transform.localEulerAngles.y , 0);
                }
                if (joystickZ.transform.localEulerAngles.y > 45) {
                    joystickZ.transform.localEulerAngles = new Vector3(0, 45, 0);
                }
                if (joystickZ.transform.localEulerAngles.y < 5) {
                    joystickZ.transform.localEulerAngles = new Vector3(0, 5, 0);
                }

                // Local z is clamped to 0..0.3 and scaled by 100 into 0..30 degrees; for example z
                // = 0.12 gives a 12 degree tilt, and the same rule turns local x into joystickY
                // yaw.
                stickXmove = rightHand.transform.localPosition.z;
                if (stickXmove > 0.3f) {
                    stickXmove = 0.3f;
                }
                if (stickXmove < 0) {
                    stickXmove = 0f;
                }
                joystickX.transform.localEulerAngles = new Vector3(stickXmove*100, 0, 0);


                stickYmove = rightHand.transform.localPosition.x;
                if (stickYmove > 0.3f) {
                    stickYmove = 0.3f;
                }
                if (stickYmove < 0) {
                    stickYmove = 0f;
                }
                joystickY.transform.localEulerAngles = new Vector3(0, stickYmove*100, 0);
            }



            if (stickobj.m_isHeld == false) {
                if (right != null || rightHand != null) {
                    rightHand.transform.parent = player.transform;
                    right = null;
                    rightHand = null;
                    player = null;
                }
                // 15, 15 and 25 degrees are the midpoints of the 0..30 and 5..45 ranges used while
                // held.
                joystickX.transform.localEulerAngles = new Vector3(15 , 0, 0);
                joystickY.transform.localEulerAngles = new Vector3(0, 15, 0);
                joystickZ.transform.localEulerAngles = new Vector3(0, 25, 0);
            }
        }
    }
}
