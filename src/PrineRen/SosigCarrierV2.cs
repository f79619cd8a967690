/*
 * Picks up friendly sosigs that enter the trigger, stows those that reach the entry point by
 * hiding them and their weapons and pinning their four links to the carrier's rigidbody, and later
 * releases them. Each frame Update reads two hinge angles: with the door past 45 degrees, a toggle
 * below 45 runs LoadSosigs and one above 45 starts UnloadSosigs. A torso list index also selects
 * the fake model and weapon slots at that index, so those arrays need eight elements.
 */
using System.Collections;
using System.Collections.Generic;
using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class SosigCarrierV2 : MonoBehaviour
	{
		public Rigidbody rigid;

		public GameObject hingeDoor;

		public GameObject hingeToggle;

		/// <summary>
		/// At most eight friendly sosigs; unloaded ones stay listed until they leave the trigger,
		/// are destroyed or die.
		/// </summary>
		public List<SosigLink> torso;

		public GameObject[] fakeSosig;

		public Transform enterPoint;

		public Transform[] poses;

		/// <summary>
		/// Weapons taken at load from the primary hand, secondary hand and inventory slots 0 and 1,
		/// in that order across W1 to W4.
		/// </summary>
		public SosigWeapon[] sosigW1;

		public SosigWeapon[] sosigW2;

		public SosigWeapon[] sosigW3;

		public SosigWeapon[] sosigW4;
		
		/// <summary>
		/// Set for the whole coroutine so Update neither loads nor starts another unload.
		/// </summary>
		public bool isUnloading = false;
		
		/// <summary>
		/// Returns the nearest navmesh point within 50 units, or the input unchanged when none is
		/// found; a point a metre above the floor comes back on the floor.
		/// </summary>
		public Vector3 GetValidNavPosition(Vector3 position) {
			if (UnityEngine.AI.NavMesh.SamplePosition(position, out var hit, 50, UnityEngine.AI.NavMesh.AllAreas)) {
				return hit.position;
			}
			return position; 
		}

		void OnTriggerEnter(Collider other)
		{
			// Only Sosig_Torso colliders of sosigs sharing the player's IFF are listed, and
			// arrivals past eight are ignored.
			if(other.gameObject.name == "Sosig_Torso"){
				if(other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF){
					if(torso.Count < 8){
						torso.Add(other.gameObject.GetComponent<SosigLink>());
					}
				}
			}
		}
		void OnTriggerExit(Collider other)
		{
			if(other.gameObject.name == "Sosig_Torso"){
				if(other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF){
					if(torso.Count >= 0){
						torso.Remove(other.gameObject.GetComponent<SosigLink>());
					}
				}
			}
		}
		
		/// <summary>
		/// Matches the load test in Update; localEulerAngles reads 0 to 360, so a hinge at minus 10
		/// degrees reads 350 and counts as past 45.
		/// </summary>
		bool IsDoorOpen() {
			if (hingeDoor.transform.localEulerAngles.x > 45) {
				if (hingeToggle.transform.localEulerAngles.x < 45) {
					return true;
				}
				if (hingeToggle.transform.localEulerAngles.x >= 45) {
					return false;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Runs every frame the load condition holds: each sosig is ordered to guard the entry
		/// point at running speed with no investigate or cover range, which draws it there, and is
		/// stowed once close.
		/// </summary>
		void LoadSosigs(){
			for(int i = 0; i < torso.Count; i++){
				// A destroyed entry is dropped before anything is read from it, and a dead sosig is
				// not revived, so the check below can drop it.
				if(torso[i] == null){ torso.Remove(torso[i]); i--; continue; }
				if(torso[i].S.BodyState != Sosig.SosigBodyState.Dead) torso[i].S.BodyState = Sosig.SosigBodyState.Alive;
				torso[i].S.SetCurrentOrder(Sosig.SosigOrder.GuardPoint);
				torso[i].S.SetMovementSpeed(Sosig.SosigMoveSpeed.Running);
				torso[i].S.MoveSpeed = Sosig.SosigMoveSpeed.Running;
				torso[i].S.SetAssaultSpeed(Sosig.SosigMoveSpeed.Running);
				torso[i].S.SetGuardInvestigateDistanceThreshold(0f);
				torso[i].S.CoverSearchRange = 0;
				torso[i].S.m_guardPoint = enterPoint.position;
				torso[i].S.Agent.enabled = true;
				// A sosig 1.5 m away is stowed now; one at 3 m keeps running and is measured again
				// next frame.
				if(Vector3.Distance(torso[i].S.transform.position, enterPoint.position) < 2f){
					fakeSosig[i].SetActive(true);
					sosigW1[i] = torso[i].S.Hand_Primary.HeldObject;
					sosigW2[i] = torso[i].S.Hand_Secondary.HeldObject;
					sosigW3[i] = torso[i].S.Inventory.Slots[0].HeldObject;
					sosigW4[i] = torso[i].S.Inventory.Slots[1].HeldObject;
					if(sosigW1[i] != null){
						sosigW1[i].gameObject.transform.parent = enterPoint.transform;
						sosigW1[i].gameObject.SetActive(false);
					}
					if(sosigW2[i] != null){
						sosigW2[i].gameObject.transform.parent = enterPoint.transform;
						sosigW2[i].gameObject.SetActive(false);
					}
					if(sosigW3[i] != null){
						sosigW3[i].gameObject.transform.parent = enterPoint.transform;
						sosigW3[i].gameObject.SetActive(false);
					}
					if(sosigW4[i] != null){
						sosigW4[i].gameObject.transform.parent = enterPoint.transform;
						sosigW4[i].gameObject.SetActive(false);
					}
					torso[i].S.transform.parent = enterPoint.transform;
					torso[i].S.Agent.isStopped = true;
					// A joint is added only when the link has none, so repeated calls do not stack
					// joints.
					if(torso[i].S.Links[0].gameObject.GetComponent<FixedJoint>() == null){
						torso[i].S.Links[0].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
					}
					if(torso[i].S.Links[1].gameObject.GetComponent<FixedJoint>() == null){
						torso[i].S.Links[1].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
					}
					if(torso[i].S.Links[2].gameObject.GetComponent<FixedJoint>() == null){
						torso[i].S.Links[2].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
					}
					if(torso[i].S.Links[3].gameObject.GetComponent<FixedJoint>() == null){
						torso[i].S.Links[3].gameObject.AddComponent<FixedJoint>().connectedBody = rigid;
					}
					torso[i].S.Links[0].gameObject.transform.parent = enterPoint.transform;
					torso[i].S.Links[1].gameObject.transform.parent = enterPoint.transform;
					torso[i].S.Links[2].gameObject.transform.parent = enterPoint.transform;
					torso[i].S.Links[3].gameObject.transform.parent = enterPoint.transform;
					torso[i].S.gameObject.SetActive(false);
					torso[i].S.Links[0].gameObject.SetActive(false);
					torso[i].S.Links[1].gameObject.SetActive(false);
					torso[i].S.Links[2].gameObject.SetActive(false);
					torso[i].S.Links[3].gameObject.SetActive(false);
					torso[i].S.Agent.enabled = false;
				}
				if(torso[i] == null || torso[i].S.BodyState == Sosig.SosigBodyState.Dead){
					if(torso.Count >= 0){
						// Stepping i back keeps the entry that shifts into slot i from being
						// skipped.
						torso.Remove(torso[i]);
						i--;
					}
				}
			}
			
		}
		
		/// <summary>
		/// Releases listed sosigs one by one, pausing three seconds after each living one so they
		/// leave in sequence.
		/// </summary>
		IEnumerator UnloadSosigs(){
			isUnloading = true;
			for(int i = 0; i < torso.Count; i++){
				if(torso[i] == null){ torso.Remove(torso[i]); i--; continue; }
				fakeSosig[i].SetActive(false);
				// All sosigs come out at one navmesh point near the entry; Warp and the transform
				// write move agent and body there together.
				Vector3 sosigTorsoPos = GetValidNavPosition(enterPoint.position);
				torso[i].S.Agent.SetDestination(sosigTorsoPos);
				torso[i].S.Agent.Warp(sosigTorsoPos);
				torso[i].S.transform.position = sosigTorsoPos;
				if(torso[i].S.Links[0].gameObject.GetComponent<FixedJoint>() != null){
					UnityEngine.Object.Destroy(torso[i].S.Links[0].gameObject.GetComponent<FixedJoint>());
				}
				if(torso[i].S.Links[1].gameObject.GetComponent<FixedJoint>() != null){
					UnityEngine.Object.Destroy(torso[i].S.Links[1].gameObject.GetComponent<FixedJoint>());
				}
				if(torso[i].S.Links[2].gameObject.GetComponent<FixedJoint>() != null){
					UnityEngine.Object.Destroy(torso[i].S.Links[2].gameObject.GetComponent<FixedJoint>());
				}
				if(torso[i].S.Links[3].gameObject.GetComponent<FixedJoint>() != null){
					UnityEngine.Object.Destroy(torso[i].S.Links[3].gameObject.GetComponent<FixedJoint>());
				}
				torso[i].S.Agent.enabled = true;
				torso[i].S.transform.parent = null;
				torso[i].S.gameObject.SetActive(true);
				torso[i].S.Links[0].gameObject.SetActive(true);
				torso[i].S.Links[1].gameObject.SetActive(true);
				torso[i].S.Links[2].gameObject.SetActive(true);
				torso[i].S.Links[3].gameObject.SetActive(true);
				torso[i].S.Links[0].gameObject.transform.parent = null;
				torso[i].S.Links[1].gameObject.transform.parent = null;
				torso[i].S.Links[2].gameObject.transform.parent = null;
				torso[i].S.Links[3].gameObject.transform.parent = null;
				if(sosigW1[i] != null){
					sosigW1[i].gameObject.transform.parent = null;
					sosigW1[i].gameObject.SetActive(true);
				}
				if(sosigW2[i] != null){
					sosigW2[i].gameObject.transform.parent = null;
					sosigW2[i].gameObject.SetActive(true);
				}
				if(sosigW3[i] != null){
					sosigW3[i].gameObject.transform.parent = null;
					sosigW3[i].gameObject.SetActive(true);
				}
				if(sosigW4[i] != null){
					sosigW4[i].gameObject.transform.parent = null;
					sosigW4[i].gameObject.SetActive(true);
				}
				
				// A dead sosig is dropped without a wait; a living one stays listed.
				torso[i].S.SetCurrentOrder(Sosig.SosigOrder.Release);
				if(torso[i] == null || torso[i].S.BodyState == Sosig.SosigBodyState.Dead){
					if(torso.Count >= 0){
						torso.Remove(torso[i]);
						i--;
					}
				}
				else{
					yield return new WaitForSeconds(3f);
				}
			}
			// Loading stays blocked until every listed sosig is out.
			isUnloading = false;
		}
		
		void Update()
		{
			// The early return also skips the unload check this frame, and a toggle at exactly 45
			// runs neither branch.
			if(hingeDoor.transform.localEulerAngles.x > 45f){
				if(hingeToggle.transform.localEulerAngles.x < 45f){
					if(isUnloading || torso.Count <= 0) return;
					LoadSosigs();
				}
				// One unload runs at a time.
				if(hingeToggle.transform.localEulerAngles.x > 45f && !isUnloading){
					StartCoroutine(UnloadSosigs());
				}
			}
		}
	}
}
