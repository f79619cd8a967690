/*
 * Each physics step, headGEO copies rotGEO's pitch and yaw with roll forced to zero, or copies
 * forward's full rotation when activate is false.
 */
using UnityEngine;

namespace PrineRen {
    public class HeadRotate : MonoBehaviour {
        
        public GameObject rotGEO;
        public GameObject forward;
        public GameObject headGEO;
        public bool activate = true;

        void Start () {}

        private void FixedUpdate () {
            if (activate) {
                headGEO.transform.eulerAngles = new Vector3(rotGEO.transform.eulerAngles.x, rotGEO.transform.eulerAngles.y, 0);
            }
            else if (!activate) {headGEO.transform.eulerAngles = forward.transform.eulerAngles;}
        }
    }
}
