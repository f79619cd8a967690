/*
 * Only while gear's local x angle is above 20, shows the warning and raises the audio pitch once
 * obj's local x angle passes 22.5. Otherwise it hides the warning and resets the pitch to 1.
 */
using UnityEngine;

namespace PrineRen
{
    public class AngleWarning : MonoBehaviour
    {
		public GameObject warning;
		public AudioSource audioS;
		public GameObject obj;
		public float angularspeed = 0;
		public GameObject gear;
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
				angularspeed= obj.transform.localEulerAngles.x;
				if(gear.transform.localEulerAngles.x > 20)
				{
				if(angularspeed > 22.5f)
				{
					warning.SetActive(true);
					// Pitch scales with the angle, e.g. 45 degrees gives pitch 2; at exactly 22.5
					// neither branch runs and the previous state stays.
					audioS.pitch = angularspeed / 22.5f;
				}
				else if(angularspeed < 22.5f)
				{
					warning.SetActive(false);
					audioS.pitch = 1;
				}
				}
				else if(gear.transform.localEulerAngles.x < 20)
				{
					warning.SetActive(false);
					audioS.pitch = 1;
				}
		}
	}
}
