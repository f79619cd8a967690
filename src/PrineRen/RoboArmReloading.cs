/*
 * Moves an arm target between a rest pose, a magazine in one quick-belt slot and a firearm in
 * another, carrying a spawned copy of the magazine. When both slots hold a firearm and a magazine
 * of the same type, and the gun has no magazine or an empty one, the target eases to the magazine,
 * spawns one copy at HoldPoint, then carries it to the gun. Once the gun reports a magazine with
 * rounds, the copy reference and spawned flag are cleared and the arm returns to rest, ready for
 * the next cycle.
 */
using FistVR;
using UnityEngine;

namespace PrineRen {
    public class RoboArmReloading : MonoBehaviour{
        public GameObject Target;
        public GameObject HoldPoint;

        public FVRQuickBeltSlot gunslot;
        public FVRQuickBeltSlot magslot;

        public GameObject restpos;

        public GameObject magclone;

        public Vector3 vel = Vector3.zero;
        public Vector3 velrot = Vector3.zero;
        public bool spawned = false;

        private void Start () {}

        private void Update () {

            //rest
            if (gunslot.CurObject == null || magslot.CurObject == null) {
                // SmoothDamp takes about a second to settle and shares vel with every other move,
                // so switching targets keeps the arm's current speed. Slerp clamps t at 1, so once
                // Time.time passes one second the rotation matches the target at once.
                Target.transform.position = Vector3.SmoothDamp(Target.transform.position, restpos.transform.position, ref vel, 1f);
                Target.transform.rotation = Quaternion.Slerp(Target.transform.rotation, restpos.gameObject.transform.rotation, Time.time);
            }

            if (gunslot.CurObject != null && magslot.CurObject != null) {
                if (gunslot.CurObject.gameObject.GetComponent<FVRFireArm>() != null && 
                    magslot.CurObject.gameObject.GetComponent<FVRFireArmMagazine>() != null) {
                    FVRFireArm firearm = gunslot.CurObject.gameObject.GetComponent<FVRFireArm>();
                    FVRFireArmMagazine magazine = magslot.CurObject.gameObject.GetComponent<FVRFireArmMagazine>();

                    //start
                    if (firearm.UsesMagazines && firearm.MagazineType == magazine.MagazineType) {
                        //go to mag side
                        if (firearm.Magazine == null || firearm.Magazine.m_numRounds == 0) {
                            //move to mag
                            if (Vector3.Distance( Target.transform.position, magazine.gameObject.transform.position ) > 0.05f && magclone == null) {
                                Target.transform.position = Vector3.SmoothDamp(Target.transform.position, magazine.gameObject.transform.position, ref vel, 1f);
                                Target.transform.rotation = Quaternion.Slerp(Target.transform.rotation, magazine.gameObject.transform.rotation, Time.time);
                            }

                            //spawn mag
                            else if (Vector3.Distance( Target.transform.position, magazine.gameObject.transform.position ) < 0.05f && magclone == null) {
                                if (!spawned) {
                                    // The copy is made from the magazine's ObjectWrapper prefab,
                                    // not from the slotted magazine itself; spawned blocks a
                                    // second copy until the reset below, even if magclone becomes
                                    // null again.
                                    magclone = Object.Instantiate(magazine.ObjectWrapper.GetGameObject(), HoldPoint.transform.position , HoldPoint.transform.rotation);
                                    spawned = true;
                                }

                            }


                            //move to gun
                            if (magclone != null) {
                                // The copy is pinned to HoldPoint every frame, so it rides with
                                // the arm instead of moving on its own.
                                magclone.transform.position = HoldPoint.transform.position;
                                magclone.transform.eulerAngles = HoldPoint.transform.eulerAngles;

                                Target.transform.position = Vector3.SmoothDamp(Target.transform.position, firearm.gameObject.transform.position, ref vel, 1f);
                                Target.transform.rotation = Quaternion.Slerp(Target.transform.rotation, firearm.gameObject.transform.rotation, Time.time);
                            }
                        }  else if (firearm.Magazine != null && firearm.Magazine.m_numRounds > 0) {
                            //rest after done
                            magclone = null;
                            spawned = false;
                            Target.transform.position = Vector3.SmoothDamp(Target.transform.position, restpos.transform.position, ref vel, 1f);
                            Target.transform.rotation = Quaternion.Slerp(Target.transform.rotation, restpos.gameObject.transform.rotation, Time.time);
                        }
                    }
                }
            }
        }
    }
}
