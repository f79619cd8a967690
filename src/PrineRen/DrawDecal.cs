/*
 * Removes this component, but not its object, when a collider named "MarkeTail" enters the
 * trigger.
 */
using UnityEngine;

namespace PrineRen
{
    public class DrawDecal : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "MarkeTail")
            {
                Destroy(this);
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }

}
