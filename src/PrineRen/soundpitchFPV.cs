/*
 * Each physics step eases the audio's pitch toward 1.25 and its volume toward 1, with the volume
 * rising faster.
 */
using UnityEngine;

namespace PrineRen
{
    public class soundpitchFPV : MonoBehaviour
    {
		public AudioSource aud;
		void FixedUpdate()
		{
			aud.pitch = Mathf.Lerp(aud.pitch, 1.25f, 2f * Time.deltaTime);
			aud.volume = Mathf.Lerp(aud.volume, 1f, 5f * Time.deltaTime);
		}
	}
}
