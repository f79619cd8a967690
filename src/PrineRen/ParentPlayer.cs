/*
 * Keeps the player's movement rig and both hands riding along with this object. Each physics step,
 * if the head is within 2 units of this object's origin, the rig and both hands become its
 * children. Beyond 2, the rig goes back to the scene root and the hands go back under the rig.
 * OnDestroy runs the same release, so the player isn't left attached to a removed object.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class ParentPlayer : MonoBehaviour
    {
        // Use this for initialization
        void Start () {
		
		}
		
		void FixedUpdate () {
			if(GM.CurrentMovementManager != null)
			{
				// The limit is inclusive, and the head distance is read fresh each step, so the
				// reparenting is applied again on every step while the player is near.
				if(Vector3.Distance( GM.CurrentMovementManager.Head.gameObject.transform.position, transform.position) <= 2)
				{
					GM.CurrentMovementManager.gameObject.transform.SetParent(transform);
					GM.CurrentMovementManager.Hands[0].gameObject.transform.SetParent(transform);
					GM.CurrentMovementManager.Hands[1].gameObject.transform.SetParent(transform);
				}
				if( Vector3.Distance(GM.CurrentMovementManager.Head.gameObject.transform.position, transform.position) > 2)
				{
					GM.CurrentMovementManager.gameObject.transform.SetParent(null);
					GM.CurrentMovementManager.Hands[0].gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
					GM.CurrentMovementManager.Hands[1].gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
				}
			}
		}
		void OnDestroy()
		{
				GM.CurrentMovementManager.gameObject.transform.SetParent(null);
					GM.CurrentMovementManager.Hands[0].gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
					GM.CurrentMovementManager.Hands[1].gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
		}
	}
}
