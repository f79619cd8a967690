/*
 * Moves a rack arm target to follow a quick-belt slot's item while a hand holds it, and returns it
 * to a rest pose when the slot is empty; the slot's PoseOverride is also tilted to match the
 * stored item.
 */
using FistVR;
using UnityEngine;

namespace PrineRen {
    public class RobotGunRack : MonoBehaviour {
        public FVRQuickBeltSlot slot;
        public GameObject target;
        public GameObject restpos;
        public Vector3 vel = Vector3.zero;
        public Vector3 velrot = Vector3.zero;
        
        private void Start() {}

        private void Update () {
            if (slot.CurObject != null) {
                slot.PoseOverride.transform.localEulerAngles = new Vector3(90 + slot.CurObject.PoseOverride.localEulerAngles.x, 0, 180);

                if (slot.CurObject.m_hand != null) {
                    // Smooth time 0.01 makes the position follow almost at once, while the
                    // rotation's t = Time.time*0.01 only reaches 1 after 100 seconds of play,
                    // against 2 seconds in the empty branch.
                    target.transform.position = Vector3.SmoothDamp(target.transform.position, slot.CurObject.QBPoseOverride.position, ref vel, 0.01f);
                    target.transform.rotation = Quaternion.Slerp(target.transform.rotation, slot.CurObject.m_hand.gameObject.transform.rotation, Time.time*0.01f);
                }
            }

            else if (slot.CurObject == null) {
                slot.PoseOverride.transform.localEulerAngles = new Vector3(0, 0, 0);
                target.transform.position = Vector3.SmoothDamp(target.transform.position, restpos.gameObject.transform.position, ref vel, 0.5f);
                target.transform.rotation = Quaternion.Slerp(target.transform.rotation, restpos.gameObject.transform.rotation, Time.time*0.5f);
            }
        }
    }
}
