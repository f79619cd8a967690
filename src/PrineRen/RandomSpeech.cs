/*
 * Spawns the speech object once each time rot's local x angle crosses 45 degrees: going above it
 * normally, or going to 45 or below when reverse is set. speeched rearms on the opposite side, so
 * each crossing gives only one spawn.
 */
using UnityEngine;

namespace PrineRen
{
    public class RandomSpeech : MonoBehaviour
    {
       public GameObject speech;
		public GameObject rot;
		public bool speeched = false;
		public bool reverse = false;
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(rot.transform.localEulerAngles.x > 45)
			{
				if(reverse)
				{
					speeched = false;
				}
				else
				{
				if(!speeched)
				{
				Instantiate(speech, transform.position, transform.rotation);
				speeched = true;
				}
				}
			}
			else
			{
				if(reverse)
				{
				if(!speeched)
				{
				Instantiate(speech, transform.position, transform.rotation);
				speeched = true;
				}
				}else
				{
					speeched = false;
				}
			}
		}
	}
}
