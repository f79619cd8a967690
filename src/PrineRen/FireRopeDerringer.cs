/*
 * Fires one of several launchers chosen by the trigger's local x angle, truncated to an index, so
 * 2.7 degrees picks gun[2]. Fire is called every frame the angle stays above zero.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class FireRopeDerringer : MonoBehaviour
    {
        public SimpleLauncher[] gun;
        public GameObject trigger;
        private SimpleLauncher gunToFire = null;
        private void Start()
        {
        }
        private void Update()
        {
            if (trigger.transform.localEulerAngles.x > 0)
            {
                gunToFire = gun[(int)trigger.transform.localEulerAngles.x];
            }
            if (trigger.transform.localEulerAngles.x <= 0)
            {
				gunToFire = null;
            }

            if (gunToFire != null)
            {
				gunToFire.Fire();
			}
		}
    }

}
