/*
 * When the targetObj object first appears, this object moves to its position and rotation and
 * hinges to that same object's Rigidbody. The spawned flag lets this happen only once.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class MissilePod : MonoBehaviour
    {
        public Transform muzzle;
        public string targetObj = "AH64IRSTLowerY";
        public bool spawned = false;
        public HingeJoint HJ;

        void Start()
        {
        }

        void Update()
        {
            if(GameObject.Find(targetObj) != null){
                if(spawned == false){
                    gameObject.transform.position = GameObject.Find(targetObj).transform.position;
                    gameObject.transform.eulerAngles = GameObject.Find(targetObj).transform.eulerAngles;
                    HJ.connectedBody = GameObject.Find(targetObj).GetComponent<Rigidbody>();
                    spawned = true;
                }
            }
        }
    }
}
