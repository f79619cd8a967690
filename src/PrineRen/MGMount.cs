/*
 * Aims and fires a mounted ClosedBoltWeapon from a proxy object spawned at the grabbing hand.
 * While grab is held, the hand is parented to handspace and the copy follows it. The copy's
 * position, read in refPos's local space, becomes yaw and pitch, and the trigger is encoded as the
 * copy's x angle. Update copies those angles onto mgX and mgY and fires when x exceeds 45, while
 * FixedUpdate swaps in any Player-tagged object named MountName as trackedObj.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class MGMount : MonoBehaviour
	{
		public ClosedBoltWeapon gun;
		public GameObject mgSpace;
		public GameObject mgX;
        public GameObject mgY;

		public GameObject refPos;
        public GameObject mgObj;
		private float mgMoveX;
		private float mgMoveY;
		private GameObject player;
		public GameObject trigger;

		public FVRInteractiveObject grab;
		public FVRObject grabObj;
		public GameObject trackedObj;
		public string MountName;
		public GameObject handspace;
		public FistVR.FVRViveHand hand;
		public bool Spawned = false;
		public float AngleLimit = 40f;
		private void Update()
		{

			if (mgObj != null)
			{
				mgX.transform.localEulerAngles = new Vector3(0, mgObj.transform.eulerAngles.y, 0);
				mgY.transform.localEulerAngles = new Vector3(mgObj.transform.eulerAngles.z, 0, 0);
				// The copy's x angle is 75 while the trigger is past 0.75 and 0 otherwise, so Fire
				// is called on each frame the trigger is held.
				if (mgObj.transform.eulerAngles.x > 45)
				{
					gun.Fire();
				}
			}

            if (trackedObj != null)
            {
				// mgObj is read above before it is refreshed here, so the mount follows the copy's
				// pose from the previous frame.
				mgObj = trackedObj;
            }

			if (grab.m_isHeld)
			{
				hand = grab.m_hand;
				hand.gameObject.transform.SetParent(handspace.transform);
				if (!Spawned)
				{
					if (trackedObj == null)
					{
						trackedObj = GameObject.Instantiate(grabObj.GetGameObject(), grab.m_hand.gameObject.transform.position, Quaternion.identity);
						Spawned = true;
					}
				}
				if (trackedObj != null)
				{
					trackedObj.transform.position = grab.m_hand.gameObject.transform.position;
					if (grab.m_hand.Input.TriggerFloat > .75f)
					{
						trackedObj.transform.eulerAngles = new Vector3(75f, trackedObj.transform.eulerAngles.y, trackedObj.transform.eulerAngles.z);
					}
					if (grab.m_hand.Input.TriggerFloat <= .75f)
					{
						trackedObj.transform.eulerAngles = new Vector3(0f, trackedObj.transform.eulerAngles.y, trackedObj.transform.eulerAngles.z);
					}

					refPos.transform.position = trackedObj.transform.position;

					mgMoveX = refPos.transform.localPosition.x;
					mgMoveY = refPos.transform.localPosition.y;
					if (mgMoveX > 1)
					{
						mgMoveX = 1;
					}
					else if (mgMoveX < 0)
					{
						mgMoveX = 0;
					}

					if (mgMoveY > 1)
					{
						mgMoveY = 1;
					}
					else if (mgMoveY < 0)
					{
						mgMoveY = 0;
					}

					// Clamped local travel of 0–1 maps to yaw (1 − x) × AngleLimit and pitch y ×
					// AngleLimit; x 0.25 with the default 40 gives 30 degrees of yaw.
					trackedObj.transform.eulerAngles = new Vector3(trackedObj.transform.eulerAngles.x, (1-mgMoveX) * AngleLimit, mgMoveY * AngleLimit);

				}
			}
			if (!grab.m_isHeld)
			{
                if (hand != null)
                {
					// Returns the hand to the current movement manager, once per release.
					hand.gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
					hand = null;
				}
				if (Spawned)
				{
					if (trackedObj != null)
					{
						Spawned = false;
						UnityEngine.GameObject.Destroy(trackedObj);
					}
				}
			}
		}
		private void FixedUpdate()
        {
			GameObject[] s = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject g in s)
			{
				if (g.name == MountName)
				{
					trackedObj = g;
				}
			}
		}
    }

}
