/*
 * Eases this object's local scale toward size2 while CS.ROT spins faster than 500 about Y, and
 * back toward size1 otherwise.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class RotorSizeChanger : MonoBehaviour
    {
        public coldstart2 CS;
        public Vector3 size1;
        public Vector3 size2;
        void Update()
        {
            if (CS.ROT.angularVelocity.y > 500f)
            {
                // A lerp factor of deltaTime × 0.5 closes about 0.5% of the remaining gap per
                // frame at 100 fps, so the size approaches its target gradually.
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, size2, Time.deltaTime * 0.5f);
            }
            if (CS.ROT.angularVelocity.y <= 500f)
            {
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, size1, Time.deltaTime * 0.5f);
            }
        }
    }
}
