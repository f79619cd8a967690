/*
 * Keeps loose physical objects inside a trigger volume by parenting them to parent and making
 * their rigidbodies kinematic with gravity off, and frees them when they are carried out. Items
 * that are held, stowed in a quickbelt slot, the parent itself, or named Exception are skipped.
 */
namespace PrineRen
{
    using FistVR;
    using System;
    using UnityEngine;

    public class Slotarea1 : MonoBehaviour
    {
        public GameObject parent;
        public string Exception;

        private void OnTriggerStay(Collider other)
        {
            GameObject item = other.gameObject;
            var physicalObject = item.GetComponent<FVRPhysicalObject>();

            // This check runs on every stay step, so an item dropped inside the volume is captured
            // as soon as it is let go.
            if (physicalObject != null && item != parent && physicalObject.m_isHeld == false && physicalObject.m_quickbeltSlot == null && item.name != Exception)
            {
                Rigidbody rb = item.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    item.transform.SetParent(parent.transform);
                    rb.useGravity = false;
                    rb.isKinematic = true;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            GameObject item = other.gameObject;
            var physicalObject = item.GetComponent<FVRPhysicalObject>();

            // Only held items are released here; an item that leaves without being held stays
            // parented and kinematic.
            if (physicalObject != null && item != parent && physicalObject.m_isHeld == true && physicalObject.m_quickbeltSlot == null && item.name != Exception)
            {
                Rigidbody rb = item.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // Carried out of the area, the item is let go of the carrier.
                    item.transform.SetParent(null);
                    rb.useGravity = true;
                    rb.isKinematic = false;
                }
            }
        }
    }
}
