/*
 * When this object is destroyed, a copy of planeprop is left at its position and rotation. Start
 * and Update do nothing.
 */
using UnityEngine;
using FistVR;
using UnityEngine.UI;

namespace PrineRen
{
    public class GunShipLeave : MonoBehaviour
    {
        public GameObject planeprop;

        void Start()
        {
        }

        void Update()
        {
        }

        void OnDestroy()
        {
            Instantiate(planeprop, transform.position, transform.rotation);
        }
    }
}
