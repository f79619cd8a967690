/*
 * Drops and detonates a bomb attachment. Each frame it finds the object named BomberTrigger, and
 * once that is rotated 45° or more, it detaches the bomb from its mount a single time. After that,
 * a hard enough collision with the safety turned destroys this component, and OnDestroy spawns the
 * explosion prefabs under bombobj; 10 seconds after the release it goes off on its own.
 */
using FistVR;
using System.Xml.Schema;
using UnityEngine;

namespace PrineRen
{
    public class BombRelease : MonoBehaviour
    {
        GameObject bomberTrigger;
        public FVRFireArmAttachment bomb;
        bool release = false;
        bool release2 = false;
        bool detached = false;
        float timeb;
        public float fuze;
        public GameObject explode;
        public GameObject explosion;
        public GameObject bombobj;
        public GameObject safety;
        public GameObject phys;

        private void Start()
        {
        }
        private void OnCollisionEnter(Collision col)
        {
            // Collisions before detachment, below 1.5 relative speed, or with the safety under 45°
            // are ignored.
            if (detached == true)
                if (col.relativeVelocity.magnitude > 1.5f)
                    if (safety.transform.localEulerAngles.x >= 45f)
                    {
                        Destroy(this);
                        Destroy(this.phys);
                        Debug.Log("Boom on collision");
                    }
        }
        void Update()
        {
            // The trigger is looked up by name every frame; if none exists, the release flags keep
            // their values.
            bomberTrigger = GameObject.Find("BomberTrigger");
            // Once the bomb is off its mount, the fuse runs: timeb adds up the frames, and after
            // 10 seconds the bomb goes off even without a collision.
            if (release2 == true)
            {
                if (detached == true)
                {

                    timeb += Time.deltaTime;
                    Debug.Log("fuse activated");
                    if (timeb >= 10)
                    {
                        Destroy(this);
                        Destroy(this.phys);
                        Debug.Log("Boom on timeout");
                    }
                }
            }
            if (release == true)
            {
                if (detached == false)
                {
                    // detached guards this step, so DetachFromMount runs once even though release
                    // stays true.
                    bomb.DetachFromMount();
                    detached = true;
                }
            }
            if (bomberTrigger != null)
            {
                if (bomberTrigger.transform.localEulerAngles.x >= 45f)
                {
                    release = true;
                    release2 = true;
                }
            }
        }
        /// <summary>
        /// Any removal of this component, including a scene unload, instantiates both prefabs
        /// parented to bombobj and destroys phys.
        /// </summary>
        void OnDestroy()
        {
            Instantiate(this.explosion, this.bombobj.transform);
            Instantiate(this.explode, this.bombobj.transform);
            Destroy(this.phys);
        }
    }
}
