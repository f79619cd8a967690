/*
 * The grabbable jet-suit stick. While a hand holds it, num1, num2 and num3 are that hand's
 * deflection from the stick's centre in the stick's local space (side-to-side, fore-aft, up-down),
 * each clamped to -1..1; with nobody holding it they are 0. SpaceJetPack turns them into torque
 * and GunShipScript into camera slew.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class JoyStickJetSuit : FVRInteractiveObject
    {
        public float num1 => Deflection().x;

        public float num2 => Deflection().z;

        public float num3 => Deflection().y;

        private Vector3 Deflection()
        {
            if (!this.m_isHeld || this.m_hand == null)
            {
                return Vector3.zero;
            }
            Vector3 local = base.transform.InverseTransformPoint(this.m_hand.transform.position);
            return new Vector3(Mathf.Clamp(local.x, -1f, 1f), Mathf.Clamp(local.y, -1f, 1f), Mathf.Clamp(local.z, -1f, 1f));
        }
    }
}
