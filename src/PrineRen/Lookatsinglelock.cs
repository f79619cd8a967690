/*
 * Follows a single Sosig torso inside the trigger. OnTriggerStay overwrites currentAI with
 * whichever torso is reported last, and the value is only cleared when that link is destroyed.
 * While set, the laser object is shown, the mark glides toward the torso, and lookAtObj and the
 * mark are aimed as in the multi-target tracker; otherwise both are hidden and reset.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class Lookatsinglelock : MonoBehaviour
    {

        public GameObject mark;
        public SosigLink currentAI;
        private Vector3 velocity;
        public GameObject lookAtObj;
        public GameObject laser;
        public Transform player;
        public float distanceNearest = 0;

        void OnTriggerStay(Collider other)
        {
            if (other.gameObject.name == "Sosig_Torso")
            {
                currentAI = other.gameObject.GetComponent<SosigLink>();
            }
        }

        void FixedUpdate()
        {
            if (currentAI == null)
            {
                laser.SetActive(false);
                mark.SetActive(false);
                mark.transform.localPosition = new Vector3(0, 0, 0);
                lookAtObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            if (currentAI != null)
            {
                laser.SetActive(true);
                mark.SetActive(true);
                // The 0.1 s SmoothDamp makes the mark trail the torso instead of jumping to it.
                mark.transform.position = Vector3.SmoothDamp(mark.transform.position, currentAI.transform.position, ref velocity, 0.1f);
                AxisLookAt(lookAtObj.transform, currentAI.transform.position, Vector3.forward);
                distanceNearest = Vector3.Distance(player.position, currentAI.transform.position);
            }
            // Runs every step, so the mark keeps facing lookAtObj even after it has been reset to
            // its origin.
            AxisLookAt(mark.transform, lookAtObj.transform.position, Vector3.forward);
        }

        /// <summary>
        /// Applies the shortest turn that points directionAxis at lookPos, then drops any roll by
        /// zeroing the local Z angle.
        /// </summary>
        void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {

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
