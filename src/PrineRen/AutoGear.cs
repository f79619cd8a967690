/*
 * Each physics step casts a ray straight down from raypos, through the layers in lm only, and sets
 * the gear object either folded (90° on local X) or lowered (zero rotation) from the ground
 * distance and the airspeed needle's angle. Separately, it switches between a looping and an
 * ending gear sound from the gear lever's angle.
 */
using FistVR;
using UnityEngine;
using OtherLoader;

namespace PrineRen
{
    public class AutoGear : MonoBehaviour
    {
        public GameObject gear;
        public GameObject raypos;
        public LayerMask lm;
        public float GearHeight = 25f;
        public GameObject airspeed;
        public GameObject GearLever;
        public GameObject GearLoopAud;
        public GameObject GearEndAud;
        
        private void Start()
        {
        }

        private void FixedUpdate()
        {
            if (Physics.Raycast(raypos.transform.position, -raypos.transform.up, out RaycastHit rayHit, Mathf.Infinity, lm))
            {
                // The gear folds when the ground is farther than GearHeight or the airspeed needle
                // reads 120° or more; for example, 30 m up with GearHeight 25 folds it.
                if (rayHit.distance > GearHeight || airspeed.transform.localEulerAngles.y >= 120)
                {
                    gear.transform.localEulerAngles = new Vector3(90, 0, 0);
                }
                // Lowers only below GearHeight while the needle reads under 120°. At exactly
                // GearHeight, or with no hit on lm, the gear keeps its last pose.
                if (rayHit.distance < GearHeight)
                {
                    if (airspeed.transform.localEulerAngles.y < 120)
                    {
                        gear.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                }
            }

            // A lever strictly between 5° and 85° counts as travelling, so the loop sound plays;
            // at or past either end, the end sound plays instead.
            if (GearLever.transform.localEulerAngles.x < 85f)
            {
                if (GearLever.transform.localEulerAngles.x > 5f)
                {
                    GearLoopAud.SetActive(true);
                    GearEndAud.SetActive(false);
                }
            }
            if (GearLever.transform.localEulerAngles.x >= 85f || GearLever.transform.localEulerAngles.x <= 5f)
            {
                GearLoopAud.SetActive(false);
                GearEndAud.SetActive(true);
            }
        }
    }
}
