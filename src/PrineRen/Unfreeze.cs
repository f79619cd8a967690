using UnityEngine;

namespace PrineRen
{
    /// <summary>
    /// Sets thisobj to non-kinematic on every physics step, so it keeps reacting to physics.
    /// </summary>
    public class Unfreeze : MonoBehaviour
    {
        public Rigidbody thisobj;

        void Start()
        {
        }

        void FixedUpdate()
        {
            thisobj.isKinematic = false;
        }
    }
}
