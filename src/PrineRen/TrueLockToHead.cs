/*
 * Every frame, once a movement manager exists, thisobj is reparented under the player's head with
 * zero local position and rotation, so it follows the head exactly.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class TrueLockToHead : MonoBehaviour
    {
        public GameObject thisobj;

        void Start()
        {
        }

        void Update()
        {
            if(GM.CurrentMovementManager != null){
                thisobj.transform.SetParent(GM.CurrentMovementManager.Head.transform);
                thisobj.transform.localPosition = new Vector3(0,0,0);
                thisobj.transform.localEulerAngles = new Vector3(0,0,0);
            }
        }
    }
}
