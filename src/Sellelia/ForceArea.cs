/*
 * Applies a steady push along ForceVector's forward axis inside a trigger. Every rigidbody staying
 * inside gets Force each physics step. The player, when using smooth locomotion and standing
 * inside the collider, is blasted along the same direction.
 */
using FistVR;
using UnityEngine;

namespace Sellelia
{
    public class ForceArea : MonoBehaviour
    {

        [Tooltip("Force per physics frame in Newtons. I'm assuming the player weights 75kg for the launch force calculation.")]
        public float Force = 500f;

        [Tooltip("Blue arrow dictates force direction.")]
        public Transform ForceVector;

        private Collider _trigger;

        private const float PLAYERWEIGHT = 75f;

        Collider Trigger
        {
            get
            {
                // The collider is looked up on first use and cached for later calls.
                if (_trigger == null)
                {
                    _trigger = GetComponent<Collider>();
                    return _trigger;
                }
                return _trigger;
            }
        }

        public void OnTriggerStay(Collider other)
        {
            if (other.attachedRigidbody != null)
            {
                // Force is applied once per stay callback in the default force mode, so heavier
                // bodies accelerate less.
                other.attachedRigidbody.AddForce(ForceVector.forward * Force);
            }
        }

        public void FixedUpdate()
        {
            CheckPlayer();
        }

        private void CheckPlayer()
        {
            // Combines the head's X and Z with the body's Y to test a point at floor height under
            // the head.
            Vector3 playerPoint = new Vector3(GM.CurrentPlayerBody.Head.transform.position.x, GM.CurrentPlayerBody.transform.position.y, GM.CurrentPlayerBody.Head.transform.position.z);
            if (GM.CurrentMovementManager.IsSmoothLoco() && IsInsideCollider(Trigger, playerPoint))
            {
                BlastPlayer();
            }
        }

        bool IsInsideCollider(Collider c, Vector3 point)
        {
            // ClosestPoint returns the point itself when it lies inside the collider, so equality
            // means the point is inside.
            return c.ClosestPoint(point) == point;
        }

        private void BlastPlayer()
        {
            // Converts force to a per-step speed change for a 75 kg body: 500 × 0.02 / 75 ≈ 0.13
            // per step.
            float blastforce = Time.deltaTime * Force / PLAYERWEIGHT;
            GM.CurrentMovementManager.Blast(ForceVector.forward, blastforce, false);
        }

    }
}
