/*
 * Runs a timed self-destruct sequence, checked on each physics step in FixedUpdate. Tipping
 * button's Flipsight past 45 degrees on x while crashallow's m_isLargeAperture is false arms the
 * sequence. From then on a countdown drains, and each threshold it crosses fires one stage: the
 * tailbreak signal spawns, then the explosion spawns and the phys objects are disabled, then scrap
 * drops onto the ground below, and finally the remaining parts are destroyed. The Spawned,
 * exploded and scrapped flags keep each spawn from happening more than once.
 */
namespace PrineRen
{
    using FistVR;
    using UnityEngine;

    public class SelfDestruction : MonoBehaviour
    {
        public bool Spawned = false;
        /// <summary>
        /// Seconds left once armed. With the default of 15, the stages fire at 5 s elapsed (below
        /// 10), 9 s (below 6), 9.5 s (below 5.5) and 15 s (at or below zero).
        /// </summary>
        public float countdown = 15f;
        public Transform hitpoint;
        public bool startexplosion = false;
        public bool exploded = false;
        public bool scrapped = false;
        public Transform scanpos;
        public LayerMask lm;
        public GameObject phys;
        public GameObject physdoor1;
        public GameObject physdoor2;
        public GameObject physdoor3;
        public GameObject physpylon;
        public FVRObject Scrap;
        public tailbreak tb;
        public AR15HandleFlipperSounds button;
        public FVRObject explosion;

        public GameObject plane;
        public GameObject left;
        public GameObject right;
        public GameObject left2;
        public GameObject right2;
        public GameObject carrier;

        public GameObject stickbase;
        public FVRPhysicalObject stick;
        public FVRPhysicalObject throttle;

        public FVRInteractiveObject costick;
        public FVRInteractiveObject cothrottle;

        public AR15HandleSightFlipper crashallow;

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            // Without tb nothing runs at all, not even the arming check.
            if (tb == null)
                return;

            if (crashallow.m_isLargeAperture == false)
            {
                if (button.Flipsight.transform.localEulerAngles.x > 45)
                {
                    startexplosion = true;
                    crashallow.m_isLargeAperture = false;
                }
            }

            if (countdown >= 0 && startexplosion == true)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown
                // drains in seconds, and it stops draining once it drops below zero. All four grab
                // points are force-released on every step of the count, so nothing can stay held
                // during the countdown.
                countdown -= 1 * Time.deltaTime;
                stick.ForceBreakInteraction();
                throttle.ForceBreakInteraction();
                costick.ForceBreakInteraction();
                cothrottle.ForceBreakInteraction();
            }
            if (countdown < 10)
            {
                if (tb != null)
                {
                    if (Spawned == false)
                    {
                        Instantiate(tb.TBSignal.GetGameObject(), tb.gameObject.transform.position, tb.gameObject.transform.rotation);
                        Spawned = true;
                    }
                }
            }

            if(countdown < 6)
            {
                if(exploded == false)
                {
                    Instantiate(explosion.GetGameObject(), transform.position, transform.rotation);
                    exploded = true;
                }

               // These are switched off again on every step below 6, not just once.
               phys.SetActive(false);
               physdoor1.SetActive(false);
               physdoor2.SetActive(false);
               physdoor3.SetActive(false);
               physpylon.SetActive(false);
            }
            if(countdown < 5.5f)
            {
                Ray downwards = new Ray(scanpos.transform.position, -Vector3.up);
                RaycastHit HitInfo;
                // Casts up to 100 units straight down against lm. A miss is retried on each later
                // step until a hit places the scrap a single time.
                if (Physics.Raycast(downwards, out HitInfo, 100f, lm))
                {
                    if(scrapped == false)
                    {
                        hitpoint.position = HitInfo.point;
                        hitpoint.eulerAngles = HitInfo.normal;
                        // The scrap is tilted to stand on the hit surface's normal and is then
                        // turned to match the yaw of plane.
                        Instantiate(Scrap.GetGameObject(), hitpoint.position, Quaternion.FromToRotation(Vector3.up, HitInfo.normal) * Quaternion.Euler(0f, plane.gameObject.transform.eulerAngles.y, 0f));
                        scrapped = true;
                    }
                }
            }
            if(countdown <= 0)
            {
                Destroy(left);
                Destroy(right);
                Destroy(left2);
                Destroy(right2);
                Destroy(carrier);
                Destroy(stickbase);
                Destroy(stick.gameObject);
                Destroy(throttle.gameObject);
                Destroy(plane);
            }
        }

    }
}
