/*
 * Each physics step that a collider named "MarkerTip" stays in this trigger, penref jumps to the
 * tip and a new decal copy is spawned there as a child of this object, so marks build up.
 */
using UnityEngine;

namespace PrineRen
{
    public class DrawingTool : MonoBehaviour
    {
		public GameObject penref;
		public GameObject decal;

		private void OnTriggerStay(Collider other)
		{
			if(other.gameObject.name == "MarkerTip")
			{
				penref.transform.position = other.gameObject.transform.position;
				Instantiate(decal, penref.transform.position, transform.rotation, transform);
			}
		}
		// Use this for initialization
		void Start () {
		
		}
		
		void FixedUpdate () {
		}
    }
}
