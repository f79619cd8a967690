/*
 * Passes targets from a trigger to an AIM54Missile. OnTriggerEnter records any collider named
 * enemyname and any collider carrying a SosigLink. FixedUpdate copies whatever is non-null to the
 * missile each step. The latest entry wins, and a value is kept after the target leaves the
 * trigger.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class AIM54sensor : MonoBehaviour
    {
        public AIM54Missile missile;
        public SosigLink link;
        public GameObject enemy;
        public string enemyname;

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == enemyname)
            {
                enemy = other.gameObject;
            }
            if (other.gameObject.GetComponent<SosigLink>() != null)
            {
                link = other.gameObject.GetComponent<SosigLink>();
            }
        }

        void Start()
        {

        }

        void FixedUpdate()
        {
            if (link != null)
            {
                missile.link = link;
            }
            if (enemy != null)
            {
                missile.enemy = enemy;
            }
        }
    }
}
