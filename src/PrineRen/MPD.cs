/*
 * Carries the player's rig along with a moving object while the detector object stays inside this
 * object's trigger. On each physics step of overlap, the rig's movement manager is parented here
 * with only its yaw kept. When SlotF is set, the player body's torso references are pointed at
 * TempTorso once, and the real torso is saved in RealTorso. Trigger exit, disabling and
 * destruction put the saved torso back and release the rig with a level world rotation.
 * FixedUpdate keeps the saved torso posed while swapped, and releases the rig once when GS goes
 * inactive.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class MPD : MonoBehaviour
	{
		public GameObject detector;

		public GameObject parent;

		public GameObject GS;

		public Collider col;

		public Collider colsub;

		/// <summary>
		/// Transform handed to the player body as its torso during the swap; it must be assigned
		/// whenever SlotF is set.
		/// </summary>
		public GameObject TempTorso;

		/// <summary>
		/// Holds the player's own torso only while swapped and is null otherwise; FixedUpdate uses
		/// that to decide whether to pose it.
		/// </summary>
		public GameObject RealTorso;

		public bool swapped;

		public bool SlotF;

		/// <summary>
		/// Latches after the GS release so that release runs once, not on every later step.
		/// </summary>
		public bool crashed = false;

		private void Start()
		{
			this.col.enabled = true;
			this.colsub.enabled = true;
		}

		private void OnTriggerStay(Collider other)
		{
			if (other.gameObject == this.detector)
			{
				if (GM.CurrentPlayerBody != null)
				{
					// Saves the real torso once per entry; later overlapping steps skip this
					// because swapped is already set.
					if (!this.swapped && this.SlotF)
					{
						this.RealTorso = GM.CurrentPlayerBody.Torso.gameObject;
						GM.CurrentPlayerBody.Torso = this.TempTorso.transform;
						GM.CurrentPlayerBody.TorsoTransform = this.TempTorso.transform;
						this.swapped = true;
					}
				}
				// Re-parented on every overlapping step, so the rig follows this object; resetting
				// local pitch and roll each time keeps it upright relative to this object.
				GM.CurrentMovementManager.gameObject.transform.SetParent(base.gameObject.transform);
				GM.CurrentMovementManager.gameObject.transform.localEulerAngles = new Vector3(0f, GM.CurrentMovementManager.gameObject.transform.localEulerAngles.y, 0f);
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.gameObject == this.detector)
			{
				if (GM.CurrentPlayerBody != null)
				{
					if (this.swapped && this.SlotF)
					{
						// If the saved torso is gone, swapped is still cleared so a later entry
						// can swap again.
						if (this.RealTorso != null)
						{
							GM.CurrentPlayerBody.Torso = this.RealTorso.transform;
							GM.CurrentPlayerBody.TorsoTransform = this.RealTorso.transform;
							this.RealTorso = null;
						}
						this.swapped = false;
					}
				}
				GM.CurrentMovementManager.gameObject.transform.SetParent(null);
				// World angles are used here, so after release the rig keeps its heading but is
				// level: world (10, 90, 5) becomes (0, 90, 0).
				GM.CurrentMovementManager.gameObject.transform.eulerAngles = new Vector3(0f, GM.CurrentMovementManager.gameObject.transform.eulerAngles.y, 0f);
			}
		}

		private void OnDisable()
		{
			if (GM.CurrentPlayerBody != null)
			{
				if (this.swapped && this.SlotF)
				{
					if (this.RealTorso != null)
					{
						GM.CurrentPlayerBody.Torso = this.RealTorso.transform;
						GM.CurrentPlayerBody.TorsoTransform = this.RealTorso.transform;
						this.RealTorso = null;
					}
					this.swapped = false;
				}
			}
			// Only a rig riding this vehicle is let go; one riding another vehicle stays there.
			if (GM.CurrentMovementManager.gameObject.transform.parent == base.gameObject.transform)
			{
				GM.CurrentMovementManager.gameObject.transform.SetParent(null);
				GM.CurrentMovementManager.gameObject.transform.eulerAngles = new Vector3(0f, GM.CurrentMovementManager.gameObject.transform.eulerAngles.y, 0f);
			}
			this.col.enabled = false;
			this.colsub.enabled = false;
		}

		private void OnDestroy()
		{
			if (GM.CurrentPlayerBody != null)
			{
				if (this.swapped && this.SlotF)
				{
					if (this.RealTorso != null)
					{
						GM.CurrentPlayerBody.Torso = this.RealTorso.transform;
						GM.CurrentPlayerBody.TorsoTransform = this.RealTorso.transform;
						this.RealTorso = null;
					}
					this.swapped = false;
				}
			}
			// Only a rig riding this vehicle is let go; one riding another vehicle stays there.
			if (GM.CurrentMovementManager.gameObject.transform.parent == base.gameObject.transform)
			{
				GM.CurrentMovementManager.gameObject.transform.SetParent(null);
				GM.CurrentMovementManager.gameObject.transform.eulerAngles = new Vector3(0f, GM.CurrentMovementManager.gameObject.transform.eulerAngles.y, 0f);
			}
			this.col.enabled = false;
			this.colsub.enabled = false;
		}

		private void FixedUpdate()
		{
			if (this.RealTorso != null)
			{
				if (GM.CurrentPlayerBody != null)
				{
					// Pitch and roll follow this object and yaw follows the head, so the saved
					// torso tilts with the vehicle but faces where the player looks.
					this.RealTorso.transform.eulerAngles = new Vector3(base.gameObject.transform.eulerAngles.x, GM.CurrentPlayerBody.Head.gameObject.transform.eulerAngles.y, base.gameObject.transform.eulerAngles.z);
					this.RealTorso.transform.position = GM.CurrentPlayerBody.Neck.gameObject.transform.position;
				}
			}
			// Releases the rig and turns off both colliders once GS is no longer active in the
			// hierarchy; any torso swap is left to the exit and teardown paths.
			if (!this.GS.activeInHierarchy && !this.crashed)
			{
				GM.CurrentMovementManager.gameObject.transform.SetParent(null);
				GM.CurrentMovementManager.gameObject.transform.eulerAngles = new Vector3(0f, GM.CurrentMovementManager.gameObject.transform.eulerAngles.y, 0f);
				this.col.enabled = false;
				this.colsub.enabled = false;
				this.crashed = true;
			}
		}
	}
}
