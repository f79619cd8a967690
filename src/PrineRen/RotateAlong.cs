/*
 * Copies targ's local yaw onto rotobj each frame; with snap set, targ is moved onto snap's pose
 * afterwards, so rotobj reflects the previous frame's snap.
 */
using UnityEngine;

namespace PrineRen
{
	public class RotateAlong : MonoBehaviour
	{
		public GameObject targ;

		public GameObject rotobj;

		public GameObject snap;

		private void Update()
		{
			rotobj.transform.localEulerAngles = new Vector3(0f, targ.transform.localEulerAngles.y, 0f);
			if (snap != null)
			{
				this.targ.transform.position = snap.transform.position;
				this.targ.transform.rotation = snap.transform.rotation;
			}
		}
	}
}
