/*
 * Turns stick twist and throttle into a yaw force. Each physics step, rudref's yaw, clamped to
 * 60–120° around a 90° centre, poses ten rudder meshes and feeds a smoothed rudder value. CF then
 * receives a local Z force built from cubed throttle and rudder terms. When RS has no stick
 * object, rudref eases back to 90°.
 */
using FistVR;
using System.Xml.Schema;
using UnityEngine;

namespace PrineRen
{
    public class TailRotorControl : MonoBehaviour
    {
        public FVRPhysicalObject Stick;
        public GameObject rudbase;
        public GameObject rudref;
        public ConstantForce CF;
        public GameObject RudderGeoL;
        public GameObject RudderGeoL0;
        public GameObject RudderGeoL1;
        public GameObject RudderGeoL2;
        public GameObject RudderGeoL3;
        public GameObject engineswitch;
        public GameObject RudderGeoR;
        public GameObject RudderGeoR0;
        public GameObject RudderGeoR1;
        public GameObject RudderGeoR2;
        public GameObject RudderGeoR3;
        public float thrmul = 0.01f;
        public float rudmul = 0.05f;
        public float thrforce;
        public float rudforce;
        public GameObject thrRot;
        public GameObject lever;
        public RealStick RS;
        public float y;
        public float ysp;
        private float rudforcesp;
        public coldstart2 CS;

        void Start()
        {
        }
        void FixedUpdate()
        {
            // The throttle input is thrRot's local Z minus 2, so 2° reads as zero.
            thrforce = thrRot.transform.localEulerAngles.z - 2f;
            // The clamp acts on the angle left by the previous step's stick copy, so the meshes
            // always see 60–120° even when the stick turns farther.
            rudref.transform.localEulerAngles = new Vector3(0, Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0);
            // rudforce spans -30 to +30 about the centre. It keeps its own smoothing velocity,
            // apart from ysp of the re-centring SmoothDamp below.
            rudforce = Mathf.SmoothDamp(rudforce, (rudref.transform.localEulerAngles.y) - 90, ref rudforcesp, 0.5f);
            RudderGeoL.transform.localEulerAngles = new Vector3(0, Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0);
            RudderGeoL0.transform.localEulerAngles = new Vector3(Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            RudderGeoL1.transform.localEulerAngles = new Vector3(Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            // Blades 2 and 3 get 180 minus the angle so they tilt opposite to 0 and 1; at 100°
            // they read 80°.
            RudderGeoL2.transform.localEulerAngles = new Vector3(180 - Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            RudderGeoL3.transform.localEulerAngles = new Vector3(180 - Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            RudderGeoR.transform.localEulerAngles = new Vector3(0, Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0);
            RudderGeoR0.transform.localEulerAngles = new Vector3(Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            RudderGeoR1.transform.localEulerAngles = new Vector3(Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            RudderGeoR2.transform.localEulerAngles = new Vector3(180 - Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);
            RudderGeoR3.transform.localEulerAngles = new Vector3(180 - Mathf.Clamp(rudref.transform.localEulerAngles.y, 60, 120), 0, 0);

            // PstickObj takes precedence over CstickObj, and only world yaw is copied, so rudref's
            // pitch and roll are kept.
            if (RS.PstickObj != null)
            {
                rudref.transform.eulerAngles = new Vector3(rudref.transform.eulerAngles.x, RS.PstickObj.gameObject.transform.eulerAngles.y, rudref.transform.eulerAngles.z);
            }
            if (RS.PstickObj == null)
            {
                if (RS.CstickObj == null)
                {
                    rudref.transform.localEulerAngles = new Vector3(0, Mathf.SmoothDamp(rudref.transform.localEulerAngles.y, 90, ref ysp, 0.5f), 0);
                }
                if (RS.CstickObj != null)
                {
                    rudref.transform.eulerAngles = new Vector3(rudref.transform.eulerAngles.x, RS.CstickObj.gameObject.transform.eulerAngles.y, rudref.transform.eulerAngles.z);
                }

            } 
            // Cubing keeps the sign, so left and right rudder push opposite ways, and it makes
            // small inputs weak: rudforce 10 gives 1000 and 30 gives 27000, before scaling by
            // 0.00025, rudmul and CS.ROTt's Y spin.
            CF.relativeForce = new Vector3(0, 0, (((0.00005f * CS.ROT.angularVelocity.y * thrmul) * (thrforce * thrforce * thrforce)) + ((0.00025f * CS.ROTt.angularVelocity.y * rudmul) * (rudforce * rudforce * rudforce))));
        }

    }
}
