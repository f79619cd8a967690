/*
 * When the targetObj object first appears, this pod snaps to its position and rotation and hinges
 * to targetRig's Rigidbody. Every frame it also sets the targetGrip object's receiver MuzzlePos to
 * this pod's muzzle.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class CannonPod : FVRPhysicalObject
    {
        public Transform muzzle;
        public string targetObj = "AH64CannonBase", targetRig = "AH64CannonY", targetGrip = "AH64 Gun Grip(Clone)";
        public bool spawned = false;
        public HingeJoint HJ;

        void Update()
        {
            if(GameObject.Find(targetObj) != null){
                // The spawned flag lets the snap and the hinge connection happen once. After that
                // the pod moves freely on its hinge.
                if(spawned == false){
                    gameObject.transform.position = GameObject.Find(targetObj).transform.position;
                    gameObject.transform.eulerAngles = GameObject.Find(targetObj).transform.eulerAngles;
                    HJ.connectedBody = GameObject.Find(targetRig).GetComponent<Rigidbody>();
                    spawned = true;
                }
            }

            if(GameObject.Find(targetGrip) != null){
                if(GameObject.Find(targetGrip).GetComponent<OpenBoltReceiver>() != null){
                    GameObject.Find(targetGrip).GetComponent<OpenBoltReceiver>().MuzzlePos = muzzle;
                }
            }
        }
    }
}
