/*
 * Runs a targeting pod's display and gimbal each physics step. screenswitch turns to 90 degrees
 * while mark is active and to 0 otherwise, and gbuGEO is shown only while chamber holds a round.
 * podcam aims straight at targ, with podneck copying only its yaw. lookAT2 turns toward mark at a
 * rate capped by m_rotspeed.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class LanternPod : MonoBehaviour
    {
        public GameObject targ;
        public GameObject screenswitch;
        public GameObject mark;
        public GameObject podcam;
        public GameObject lookAT2;
        public GameObject podneck;
        public FVRFireArmChamber chamber;
        public GameObject gbuGEO;
        public float m_rotspeed = 100.0f;

        void Start()
        {

        }

        void FixedUpdate()
        {
            if (mark.activeInHierarchy)
            {
                screenswitch.transform.localEulerAngles = new Vector3(90, 0, 0);

            }
            if (!mark.activeInHierarchy)
            {
                screenswitch.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            if (chamber.IsFull)
            {
                gbuGEO.SetActive(true);

            }
            if (!chamber.IsFull)
            {
                gbuGEO.SetActive(false);

            }

            AxisLookAt(podcam.transform, targ.transform.position, Vector3.forward);
            // Only the Y angle is copied, so the neck yaws with the camera while the camera alone
            // pitches.
            podneck.transform.localEulerAngles = new Vector3(0, podcam.transform.localEulerAngles.y, 0);

            Vector3 _to = (mark.transform.position - lookAT2.transform.position).normalized;
            // The Slerp fraction below equals deltaTime × m_rotspeed / angle, which turns about
            // m_rotspeed degrees per second. For example, with a 50° gap, m_rotspeed 100 and a
            // 0.02 s step, the fraction is 0.04, a turn of about 2°.
            float _angle = Vector3.Angle(lookAT2.transform.forward, _to) / m_rotspeed;
            // With m_rotspeed at 100, any gap under 1 degree is closed at once rather than crept
            // toward.
            if (_angle > 0.01f || _angle < -0.01f)
            {

                lookAT2.transform.forward = Vector3.Slerp(lookAT2.transform.forward, _to, Time.deltaTime / _angle).normalized;
            }
            else
            {
                lookAT2.transform.forward = Vector3.Slerp(lookAT2.transform.forward, _to, 1).normalized;
            }
        }

        /// <summary>
        /// Turns the camera's forward axis onto the target with the shortest rotation, then zeroes
        /// roll.
        /// </summary>
        void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {
            //// Z軸をフォーカスさせる場合
            var preRotation = tr_self.rotation;
            var dir = lookPos - tr_self.position;
            var nowDir = tr_self.rotation * directionAxis;
            var axis = Vector3.Cross(nowDir, dir).normalized;
            var angle = Vector3.Angle(nowDir, dir);

            tr_self.rotation = Quaternion.AngleAxis(angle, axis) * preRotation;
            tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, tr_self.localEulerAngles.y, 0);

        }
    }

}
