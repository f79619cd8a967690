/*
 * Holds references for a blade break-off, namely a tailbreak, blade objects, a position, audio and
 * a spawned flag; Update does nothing.
 */
using UnityEngine;

namespace PrineRen
{
    public class crash : MonoBehaviour
    {
        public tailbreak tb;
        public GameObject blade;
        public GameObject bladeRB;
        public GameObject pos;
        public GameObject audio;
        public bool isbladespawned = false;



        void Update()
        {
        }

    }
}
