/*
 * Loads friendly sosigs into a carrier and unloads them again, driven by two hinged parts that are
 * read every frame. The triggers keep torso as a list of up to 8 SosigLinks whose sosig shares the
 * player's IFF. While hingeDoor's x angle is above 45 and hingeToggle's is below 45, each listed
 * sosig is sent running to enterPoint. Once a sosig is within 2 units, it is hidden, jointed to
 * rigid and parented under enterPoint together with its weapons, and the matching fakeSosig is
 * shown. With hingeToggle above 45 instead, each sosig is placed on the NavMesh near its poses
 * entry, re-enabled, unparented and set to wander. fakeSosig, poses, sosigW1 to sosigW4, isStoped
 * and isSet are parallel arrays indexed by list position, so each must be at least as long as
 * torso.
 */
using FistVR;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrineRen
{
    public class SosigCarrier : MonoBehaviour
    {
        public Rigidbody rigid;
        public GameObject hingeDoor;
        public GameObject hingeToggle;
        public GameObject[] fakeSosig;

        public List<SosigLink> torso;

        public Transform enterPoint;
        public Transform[] poses;

        public SosigWeapon[] sosigW1;
        public SosigWeapon[] sosigW2;
        public SosigWeapon[] sosigW3;
        public SosigWeapon[] sosigW4;

        /// <summary>
        /// isStoped marks a sosig already jointed to rigid during loading, and isSet marks one
        /// already moved to its pose during unloading. Each flag is cleared by the opposite phase,
        /// so each of these actions happens once per cycle.
        /// </summary>
        public bool[] isStoped;
        public bool[] isSet;

        public Vector3 GetValidNavPosition(Vector3 position)
        {
            UnityEngine.AI.NavMeshHit hit;
            // Looks for the nearest NavMesh point within 50 units in any area. If none is found,
            // the input is returned unchanged, so a pose 60 units from any mesh keeps its own
            // position.
            if (UnityEngine.AI.NavMesh.SamplePosition(position, out hit, 50f, UnityEngine.AI.NavMesh.AllAreas))
            {
                return hit.position;
            }
            return position;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "Sosig_Torso")
            {
                    // Assumes every object named Sosig_Torso carries a SosigLink. Only sosigs
                    // whose IFF matches the player's are tracked, and none are added beyond 8.
                    if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF)
                    {
                    if (torso.Count < 8)
                        {
                            torso.Add(other.gameObject.GetComponent<SosigLink>());
                        }
                    }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name == "Sosig_Torso")
            {
                    if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF)
                    {
                    if (torso.Count >= 0)
                        {
                            // List.Remove returns false without error when the link was never
                            // added.
                            torso.Remove(other.gameObject.GetComponent<SosigLink>());
                        }
                    }
            }
        }

        public void Unload()
        {
            
        }

        private void Update()
        {
            // Nothing happens unless hingeDoor is turned past 45 degrees; the toggle then picks
            // loading (below 45) or unloading (above 45). localEulerAngles run from 0 to 360, so a
            // slight negative tilt reads near 360 and counts as above 45.
            if (hingeDoor.transform.localEulerAngles.x > 45)
            {
                if (hingeToggle.transform.localEulerAngles.x < 45)
                {
                    for (int i = 0; i < torso.Count; i++)
                    {
                        // A destroyed entry is dropped before anything is read from it, and a dead
                        // sosig is not woken, so the check below can drop it.
                        if (torso[i] == null) { torso.Remove(torso[i]); i--; continue; }
                        if (torso[i].S.BodyState != Sosig.SosigBodyState.Dead) torso[i].S.BodyState = Sosig.SosigBodyState.InControl;
                        // The order, speeds and zero investigate and cover ranges are set again
                        // every frame, which keeps each sosig guarding enterPoint at a run.
                        torso[i].S.SetCurrentOrder(Sosig.SosigOrder.GuardPoint);
                        torso[i].S.SetMovementSpeed(Sosig.SosigMoveSpeed.Running);
                        torso[i].S.MoveSpeed = Sosig.SosigMoveSpeed.Running;
                        torso[i].S.SetAssaultSpeed(Sosig.SosigMoveSpeed.Running);
                        torso[i].S.SetGuardInvestigateDistanceThreshold(0f);
                        torso[i].S.CoverSearchRange = 0f;
                        torso[i].S.m_guardPoint = enterPoint.position;
                        torso[i].S.Agent.enabled = true;



                        // Within 2 units the sosig is boarded. This block runs again on every
                        // frame the sosig stays in range, even after it has been deactivated.
                        if (Vector3.Distance(torso[i].S.transform.position, enterPoint.position) < 2)
                        {
                            fakeSosig[i].SetActive(true);
                            // Both hands and the first two inventory slots are read, so the
                            // inventory must have at least two slots. Empty hands or slots give
                            // null and are skipped below.
                            sosigW1[i] = torso[i].S.Hand_Primary.HeldObject;
                            sosigW2[i] = torso[i].S.Hand_Secondary.HeldObject;
                            sosigW3[i] = torso[i].S.Inventory.Slots[0].HeldObject;
                            sosigW4[i] = torso[i].S.Inventory.Slots[1].HeldObject;

                            if (sosigW1[i] != null)
                            {
                                sosigW1[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW1[i].gameObject.SetActive(false);
                            }
                            if (sosigW2[i] != null)
                            {
                                sosigW2[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW2[i].gameObject.SetActive(false);
                            }
                            if (sosigW3[i] != null)
                            {
                                sosigW3[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW3[i].gameObject.SetActive(false);
                            }
                            if (sosigW4[i] != null)
                            {
                                sosigW4[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW4[i].gameObject.SetActive(false);
                            }
                            torso[i].S.gameObject.transform.parent = enterPoint.transform;

                            isSet[i] = false;
                            if (isStoped[i] == false)
                            {
                                // Only the first four links are jointed to rigid, and only once
                                // per load, because isStoped stays true until unloading.
                                torso[i].S.Links[0].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
                                torso[i].S.Links[1].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
                                torso[i].S.Links[2].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
                                torso[i].S.Links[3].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;

                                isStoped[i] = true;
                            }

                            torso[i].S.Links[0].gameObject.transform.parent = enterPoint.transform;
                            torso[i].S.Links[1].gameObject.transform.parent = enterPoint.transform;
                            torso[i].S.Links[2].gameObject.transform.parent = enterPoint.transform;
                            torso[i].S.Links[3].gameObject.transform.parent = enterPoint.transform;
                            // The sosig, its links and its nav agent are switched off, so it
                            // neither renders nor moves while it is carried.
                            torso[i].S.gameObject.SetActive(false);
                            torso[i].S.Links[0].gameObject.SetActive(false);
                            torso[i].S.Links[1].gameObject.SetActive(false);
                            torso[i].S.Links[2].gameObject.SetActive(false);
                            torso[i].S.Links[3].gameObject.SetActive(false);
                            torso[i].S.Agent.enabled = false;
                        }


                        if (this.torso[i] == null || (this.torso[i].S.BodyState == Sosig.SosigBodyState.Dead))
                        {
                            if (torso.Count >= 0)
                            {
                                // The next entry moves into this index, so it is read next.
                                this.torso.Remove(torso[i]);
                                i--;
                            }
                        }
                    }


                }

                // Unloading runs on every frame the toggle stays past 45, and each time it
                // re-activates, unparents and orders each sosig to wander.
                if (hingeToggle.transform.localEulerAngles.x > 45)
                {
                    for (int i = 0; i < torso.Count; i++)
                    {
                        if (torso[i] == null) { torso.Remove(torso[i]); i--; continue; }
                        fakeSosig[i].SetActive(false);
                        isStoped[i] = false;

                        if (isSet[i] == false)
                        {
                            // Only the first unload frame moves the sosig: its pose is snapped to
                            // the nearest NavMesh point and the joints from loading are removed.
                            Vector3 spawn = GetValidNavPosition(poses[i].position);
                            torso[i].S.gameObject.transform.position = spawn;
                            // GetComponent finds one joint per link, which matches the single
                            // joint loading adds while isStoped guards it.
                            Destroy(torso[i].S.Links[0].gameObject.GetComponent<FixedJoint>());
                            Destroy(torso[i].S.Links[1].gameObject.GetComponent<FixedJoint>());
                            Destroy(torso[i].S.Links[2].gameObject.GetComponent<FixedJoint>());
                            Destroy(torso[i].S.Links[3].gameObject.GetComponent<FixedJoint>());
                            isSet[i] = true;
                        }

                        torso[i].S.Agent.enabled = true;
                        torso[i].S.gameObject.transform.parent = null;
                        torso[i].S.gameObject.SetActive(true);
                        torso[i].S.Links[0].gameObject.SetActive(true);
                        torso[i].S.Links[1].gameObject.SetActive(true);
                        torso[i].S.Links[2].gameObject.SetActive(true);
                        torso[i].S.Links[3].gameObject.SetActive(true);
                        torso[i].S.Links[0].gameObject.transform.parent = null;
                        torso[i].S.Links[1].gameObject.transform.parent = null;
                        torso[i].S.Links[2].gameObject.transform.parent = null;
                        torso[i].S.Links[3].gameObject.transform.parent = null;

                        // Stashed weapons are unparented and shown again. The arrays keep these
                        // references until the next load overwrites them.
                        if (sosigW1[i] != null)
                        {
                            sosigW1[i].gameObject.transform.parent = null;
                            sosigW1[i].gameObject.SetActive(true);
                        }
                        if (sosigW2[i] != null)
                        {
                            sosigW2[i].gameObject.transform.parent = null;
                            sosigW2[i].gameObject.SetActive(true);
                        }
                        if (sosigW3[i] != null)
                        {
                            sosigW3[i].gameObject.transform.parent = null;
                            sosigW3[i].gameObject.SetActive(true);
                        }
                        if (sosigW4[i] != null)
                        {
                            sosigW4[i].gameObject.transform.parent = null;
                            sosigW4[i].gameObject.SetActive(true);
                        }

                        torso[i].S.SetCurrentOrder(Sosig.SosigOrder.Wander);

                        if (this.torso[i] == null || (this.torso[i].S.BodyState == Sosig.SosigBodyState.Dead))
                        {
                            if (torso.Count >= 0)
                            {
                                // The next entry moves into this index, so it is read next.
                                this.torso.Remove(torso[i]);
                                i--;
                            }
                        }
                    }
                }

            }
        }
    }
}
