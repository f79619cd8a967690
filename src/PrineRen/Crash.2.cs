using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class Crash : MonoBehaviour
	{
		public AudioSource audio;
		public GameObject b2;
		public GameObject b3;
		public GameObject b4;
		//all things branches of the rotors, partially animation, partially the collisions to control force
		public GameObject b2b;
		public GameObject b3b;
		public GameObject b4b;
		//effectively marks the distance from origin of the branches so i can draw the raycasts from them
		public GameObject b2Geo;
		public GameObject b3Geo;
		public GameObject b4Geo;
		//the code to spawned in broken chunks of rotor

		public LayerMask lm;//all of the raycasts use the same mask
		public Rigidbody plane;//references the 'main' rigidbody

		public float force2;//force given for the rotor height indicated by the following word
		public float force3;
		public float force4;

		public GameObject forceDir;
		//the object that has the local force directions

		public GameObject VelRef;
		public float Vel;
		public Vector3 Reflast;
		public Vector3 RefCur;
		//this code uses positions to calculate the speed of the helicopter

		public GameObject BladeRot;
		public float speedLM;//the speed that must be reached for the rotor pitch to reduce
		public float ForceMul;//this is the number that is used to increment how much force the rotors give off
		public GameObject throttlegeo;
		public coldstart2 CS;//reference to start up system to change the rpm
		public bool isVortex;
		public WaggleJoint[] W;//this will limit the rotor movement as you go too fast
		public AR15HandleSightFlipper safety;
		public float upforce = 1;
		public WheelCollider FW;
		public float forceTotal;
		public void Start()
		{
			RefCur = VelRef.transform.position;
			Reflast = VelRef.transform.position;
		}
		public void FixedUpdate()
		{
			forceTotal = Vel * ForceMul * 10;
		}

		private void Update()
		{
            if (isVortex)
            {
				upforce = Mathf.Lerp(upforce, 0.1f, Time.deltaTime * 0.5f);
			}
			if (!isVortex)
			{
				upforce = Mathf.Lerp(upforce, 1, Time.deltaTime);



			}
			ForceMul = -0.1f * (BladeRot.transform.localEulerAngles.x - 30f) * upforce; //if the blade is flat 30 it wont give force, if tilted either way it will calculate to give force
			ForceMul = Mathf.Clamp(ForceMul, -5f, 5f); //this is just to prevent impossible forces that cause stability issues
			CS.TargRPM += (-0.25f * Time.deltaTime) * (ForceMul * plane.velocity.y); //this changes the engine rpm based on the current load



            //calculate your velocity
            RefCur = VelRef.transform.position;
			Vel = Vector3.Magnitude(RefCur - Reflast) / Time.deltaTime;
			Reflast = RefCur;



			if (Vel <= speedLM) //if you are flying pitched making you go faster than speedLM the rotors will have limitations placed
			{
				foreach(WaggleJoint w in W)
				{
					w.angleLimitLeft = Mathf.Lerp(w.angleLimitLeft, 2.5f, Time.deltaTime * 0.5f); 
					w.angleLimitRight = Mathf.Lerp(w.angleLimitRight, 2.5f, Time.deltaTime * 0.5f);
				}
			}
            if (Vel > speedLM)
            {
				foreach (WaggleJoint w in W)
				{
					w.angleLimitLeft = Mathf.Lerp(w.angleLimitLeft, ForceMul, Time.deltaTime);
					w.angleLimitRight = Mathf.Lerp(w.angleLimitRight, -ForceMul, Time.deltaTime);
				}

				if (!safety.m_isLargeAperture)
				{
					if (b4.activeSelf)
					{
						RaycastHit hit;
						if (Physics.Raycast(b4b.transform.position, b4b.transform.forward, out hit, 2, lm))//sends out a raycast from the origin of each engine branch to indicate its state, since the height they are is changing this effectively calculates the branch hight
						{
							audio.Play();
							var t = GameObject.Instantiate(b4Geo, b4b.transform.position, b4b.transform.rotation);//the geo is the rendered model used to hide the moving animated branch
							b4.SetActive(false);//disables the main branch making it 'fall' off
							b4b.SetActive(false);//disables the force application 
							plane.mass += 200;
							upforce -= .25f;//this reduces the force applied by the rotors, indicates the rotors are damaged
						}
					}
					if (b3.activeSelf)
					{
						RaycastHit hit;
						if (Physics.Raycast(b3b.transform.position, b3b.transform.forward, out hit, 2, lm))
						{
							audio.Play();
							if (b4.activeSelf)
							{
								var c = GameObject.Instantiate(b4Geo, b4b.transform.position, b4b.transform.rotation);//same as the previous script, except accounts for the lowest branch not having fallen off yet
								b4.SetActive(false);
								b4b.SetActive(false);
							}
							var t = GameObject.Instantiate(b3Geo, b3b.transform.position, b3b.transform.rotation);
							b3b.SetActive(false);
							b3.SetActive(false);
							plane.mass += 400;
							upforce -= .25f;
						}
					}
					if (b2.activeSelf)
					{
						RaycastHit hit;
						if (Physics.Raycast(b2b.transform.position, b2b.transform.forward, out hit, 4, lm))
						{
							audio.Play();
							if (b4.activeSelf)
							{
								var c = GameObject.Instantiate(b4Geo, b4b.transform.position, b4b.transform.rotation);
								b4.SetActive(false);
								b4b.SetActive(false);
							}
							if (b3.activeSelf)
							{
								var t = GameObject.Instantiate(b3Geo, b3b.transform.position, b3b.transform.rotation);
								b3b.SetActive(false);
								b3.SetActive(false);
							}

							var h = GameObject.Instantiate(b2Geo, b2b.transform.position, b2b.transform.rotation);
							b2b.SetActive(false);
							b2.SetActive(false);
							plane.mass += 200;
							upforce -= .5f;
						}
					}
				}



                
				if (!b4b.activeSelf)
                {
					if (b3b.activeSelf)
					{
						plane.AddRelativeForce(forceDir.transform.forward * force4 * Vel);//this applies the force to the rigidbody based on which branches are left
					}
					if (!b3b.activeSelf)
					{
						if (b2b.activeSelf)
						{
							plane.AddRelativeForce(forceDir.transform.forward * force3 * Vel);
						}
						if (!b2b.activeSelf)
						{
							plane.AddRelativeForce(forceDir.transform.forward * force2 * Vel);
						}
					}
                }
            }
		}
	}
}
