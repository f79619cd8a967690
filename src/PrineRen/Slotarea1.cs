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
            GameObject gameObject = other.gameObject;
            var go = gameObject.GetComponent<FVRPhysicalObject>();

            if (go != null && gameObject != parent && go.m_isHeld == false && go.m_quickbeltSlot == null && gameObject.gameObject.name != Exception)
            {
                Rigidbody rb = gameObject.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    gameObject.transform.SetParent(parent.transform);
                    rb.useGravity = false;
                    rb.isKinematic = true;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            GameObject gameObject = other.gameObject;
            var go = gameObject.GetComponent<FVRPhysicalObject>();

            if (go != null && gameObject != parent && go.m_isHeld == true && go.m_quickbeltSlot == null && gameObject.gameObject.name != Exception)
            {
                Rigidbody rb = gameObject.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // Carried out of the area, the item is let go of the carrier.
                    gameObject.transform.SetParent(null);
                    rb.useGravity = true;
                    rb.isKinematic = false;
                }
            }
        }
    }
}
