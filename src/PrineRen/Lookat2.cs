/*
 * Tracks the nearest Sosig torso that has entered the trigger. Each step removes destroyed
 * entries, picks the one nearest the player, glides mark toward it, and aims lookAtObj and the
 * laser at it. The laser is turned off and both objects reset when there is no target or it is
 * farther than 2500.
 */
using System.Collections.Generic;
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class Lookat2 : MonoBehaviour
    {

        public GameObject mark;
        public Transform nearestAI;
        public List<SosigLink> currentAI = null;
        private Vector3 velocity;
        public GameObject lookAtObj;
        public LAPD2019Laser laser;
        public Transform player;
        public float distanceNearest = 0;

        void OnTriggerEnter(Collider other)
        {
            // Only colliders named "Sosig_Torso" are taken. Nothing is removed on exit, so a torso
            // stays listed until it is destroyed.
            if (other.gameObject.name == "Sosig_Torso")
            {
                currentAI.Add(other.gameObject.GetComponent<SosigLink>());
            }
        }

        void FixedUpdate()
        {
            // The range cutoff measures the current target, and only a target within it turns
            // the laser and mark on.
            if ((currentAI == null) || nearestAI == null || Vector3.Distance(player.position, nearestAI.position) > 2500)
            {
                laser.TurnOff();
                mark.SetActive(false);
                mark.transform.localPosition = new Vector3(0, 0, 0);
                lookAtObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if (nearestAI != null)
            {
                laser.TurnOn();
                mark.SetActive(true);
                // SmoothDamp with a 0.1 s smoothing time makes the mark trail a moving target
                // instead of snapping to it.
                mark.transform.position = Vector3.SmoothDamp(mark.transform.position, nearestAI.transform.position, ref velocity, 0.1f);
                AxisLookAt(lookAtObj.transform, nearestAI.position, Vector3.forward);
                distanceNearest = Vector3.Distance(player.position, nearestAI.transform.position);
            }
            // The mark is turned to face lookAtObj every step, even when there is no target.
            AxisLookAt(mark.transform, lookAtObj.transform.position, Vector3.forward);


            if (currentAI != null)
            {
                for (int i = currentAI.Count - 1; i >= 0; i--)
                {
                    if (currentAI[i] == null)
                    {
                        currentAI.Remove(currentAI[i]);
                    }
                }
                // The nearest target is chosen after this step's aiming, so a new choice takes
                // effect on the next step.
                nearestAI = GetNearestGameObject(player, currentAI);
            }
        }

        /// <summary>
        /// Rotates tr_self by the smallest turn that brings its directionAxis onto the direction to
        /// lookPos. It then zeroes the local Z angle, so the result only pitches and yaws.
        /// </summary>
        void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {

            var preRotation = tr_self.rotation;
            var dir = lookPos - tr_self.position;
            var nowDir = tr_self.rotation * directionAxis;
            var axis = Vector3.Cross(nowDir, dir).normalized;
            var angle = Vector3.Angle(nowDir, dir);

            tr_self.rotation = Quaternion.AngleAxis(angle, axis) * preRotation;
            tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, tr_self.localEulerAngles.y, 0);
        }

        /// <summary>
        /// Scans the list linearly and returns the transform nearest the player. It returns null
        /// when the list is empty or its first entry is null; on equal distances the earlier entry
        /// is kept.
        /// </summary>
        public Transform GetNearestGameObject(Transform player, List<SosigLink> objects)
        {
            Transform nearest = null;
            if ((objects.Count > 0) && (objects[0] != null))
            {
                nearest = objects[0].transform;
                //初期化のつもりでまずは比較対象を一つ目ののGameObjectに選ぶ
                float distance = Vector3.Distance(player.position, objects[0].transform.position);
                // ２つめ以降をループ処理で探す
                for (int i = 1; i < objects.Count; i++)
                {
                    float distanceTemp = Vector3.Distance(player.position, objects[i].transform.position);
                    if (distance > distanceTemp)
                    {
                        distance = distanceTemp;
                        nearest = objects[i].transform;
                    }
                }
            }
            return nearest;
        }
    }
}
