/*
 * Every frame, re-reads the current player body and parents it to this object while it is within
 * 10 units, so the body is carried along. Once it is beyond 10, it is unparented to the scene
 * root.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class ParentPlayerheli : MonoBehaviour
    {
		public GameObject player;
        // Use this for initialization
        void Start () {
		
		}
		// Update is called once per frame
		void Update () {
				player = GM.CurrentPlayerBody.gameObject;
				if(player != null)
				{
			if(Vector3.Distance( player.transform.position, transform.position) <= 10)
			{
				player.transform.SetParent(transform);
			}
			if( Vector3.Distance(player.transform.position, transform.position) > 10)
			{
				player.transform.SetParent(null);
			}
				}
		}
	}
}
