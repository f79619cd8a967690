/*
 * While a collider named "GameObject (1)" stays inside this trigger, laserorcannon copies its
 * world rotation. When it leaves, the weapon returns to zero local rotation.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class HeadTrackingsystem : MonoBehaviour
    {
        private void OnTriggerStay(Collider other)
        {
            if (other.gameObject.name == "GameObject (1)")
            {
                laserorcannon.transform.eulerAngles = other.gameObject.transform.eulerAngles;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name == "GameObject (1)")
            {
                laserorcannon.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        public GameObject laserorcannon;

    }
}
