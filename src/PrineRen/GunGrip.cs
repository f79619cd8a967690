/*
 * Every frame, realmuzzle is copied to the pose of the named muzzle, and the receiver is handed to
 * the heli's RealStick and to the tail rotor's control. Once, when the base object appears, the
 * grip snaps to the base and both ejection positions are set to the eject transform.
 */
using UnityEngine;
using FistVR;
using UnityEngine.UI;

namespace PrineRen
{
    public class GunGrip : MonoBehaviour
    {
        public GameObject realmuzzle;
        public OpenBoltReceiver OBR;
        public SnapToPointRigidbody STPR;
        public string muzzle = "AH64CannonMuzzle", targetObj ="AH64GunGripBase", eject = "AH64CannonEject";
        public string heli = "AH-64D_BLKII(Clone)", tailrotor = "AH64TailRotorForce";
        public bool spawned = false;

        void Start()
        {
        }

        void Update()
        {
            if(GameObject.Find(muzzle) != null){
                realmuzzle.transform.position = GameObject.Find(muzzle).transform.position;
                realmuzzle.transform.eulerAngles = GameObject.Find(muzzle).transform.eulerAngles;
            }

            if(GameObject.Find(targetObj) != null){
                if(spawned == false){
                    // This runs once, guarded by spawned. The eject object's transform is read
                    // directly, so that object must already exist when the base is found.
                    STPR.snapTo = GameObject.Find(targetObj).transform;
                    OBR.RoundPos_Ejecting = GameObject.Find(eject).transform;
                    OBR.RoundPos_Ejection = GameObject.Find(eject).transform;
                    spawned = true;
                }
            }
            if(GameObject.Find(heli) != null){
                // This assignment repeats every frame while the heli object is found, not just
                // once.
                GameObject.Find(heli).GetComponent<RealStick>().stickobj = OBR;
            }
            if(GameObject.Find(tailrotor) != null){
                GameObject.Find(tailrotor).GetComponent<TailRotorControl>().Stick = OBR;
            }
        }
    }
}
