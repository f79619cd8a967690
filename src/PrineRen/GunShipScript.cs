/*
 * Runs a seated gunship station from switch objects, each read by comparing its local x angle with
 * 45 degrees. While shutdown is below 45, the player stays pinned to sitpos, and the marker, the
 * zoom, the camera aim and the cannon sears follow the controls. Once shutdown passes 45, the
 * marker is stowed, the player is unparented and placed at this object, and the six KillAfter
 * components are enabled, all of this once through backtoplyer.
 */
using UnityEngine;
using FistVR;
using UnityEngine.UI;


namespace PrineRen
{
    public class GunShipScript : MonoBehaviour
    {
        public GameObject marker, markerswitch, dots, penref1, penref2, penref3, pengeoonpaper1, pengeoonpaper2, pengeoonpaper3, parentfordots, fovSwitch;
        public Transform markerholder, parent;
        /// <summary>
        /// X and Y are the camera's local x and y angles in degrees. Update keeps each within 0 to
        /// 60 and applies them to c_CameraRot.
        /// </summary>
        public float X = 30, Y = 30;
        public Camera cam;
        public KillAfter k1,k2,k3,k4,k5,k6;
        public OpenBoltReceiver g_40mmCannon,g_105mmCannon;
        public JoyStickJetSuit jsjs;
        public GameObject g_40mmRot,g_105mmRot,c_CameraRot,laser,shutdown;
        public Transform sitpos;
        public GameObject gunSwitch;
        public bool backtoplyer = false;
        public Vector3 vel = Vector3.zero; 

        void Start()
        {
            // The player's movement manager becomes a child of parent, so it travels with it until
            // shutdown unparents it.
            GM.CurrentMovementManager.transform.SetParent(parent);
        }

        void Update()
        { 
            //SHUTDOWN
            if(shutdown.transform.localEulerAngles.x> 45){
            	if(backtoplyer == false){
            		marker.transform.SetParent(markerholder);
	                marker.transform.localPosition = new Vector3(0f,0f,0f);
	                marker.transform.localEulerAngles = new Vector3(0,0,0);
					GM.CurrentMovementManager.transform.SetParent(null);
               		GM.CurrentMovementManager.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,gameObject.transform.position.z);
                	// Only this object's local y angle is kept, so the player is set down upright.
                	GM.CurrentMovementManager.transform.eulerAngles = new Vector3(0,gameObject.transform.localEulerAngles.y,0);
        			backtoplyer = true;
        			k1.enabled = true;
            		k2.enabled = true;
            		k3.enabled = true;
            		k4.enabled = true;
            		k5.enabled = true;
            		k6.enabled = true;
            	}            	
            }

            //ACTIVATION
            else if(shutdown.transform.localEulerAngles.x < 45){
            	//MARKER
	            if(markerswitch.transform.localEulerAngles.x > 45){
	                marker.transform.SetParent(GM.CurrentMovementManager.RightHand.transform);
	                marker.transform.localEulerAngles = new Vector3(0,0,0);
	                marker.transform.localPosition = new Vector3(0f,0f,0f);

	                // Each pen reference is moved to the hand in world space, then clamped in its
	                // parent's local x and y and flattened to z 0. This projects the hand onto its
	                // sheet within bounds: a hand at local x 0.4 leaves penref1 at 0.25.
	                penref1.transform.position = GM.CurrentMovementManager.RightHand.transform.position;
	                penref2.transform.position = GM.CurrentMovementManager.RightHand.transform.position;
	                penref3.transform.position = GM.CurrentMovementManager.RightHand.transform.position;

	                penref1.transform.localPosition = new Vector3(Mathf.Clamp(penref1.transform.localPosition.x,-0.25f,0.25f), Mathf.Clamp(penref1.transform.localPosition.y,-0.15f,0.15f), 0f);
	                penref2.transform.localPosition = new Vector3(Mathf.Clamp(penref2.transform.localPosition.x,-0.25f,0.25f), Mathf.Clamp(penref2.transform.localPosition.y,-0.15f,0.15f), 0f);
	                                                   
	                // penref3 has tighter bounds, ±0.2 by ±0.1, than the ±0.25 by ±0.15 of the
	                // other two.
	                penref3.transform.localPosition = new Vector3(Mathf.Clamp(penref3.transform.localPosition.x,-0.2f,0.2f), Mathf.Clamp(penref3.transform.localPosition.y,-0.1f,0.1f), 0f);
	                // While the trigger is held, the hand's first pen reference within 0.05 units
	                // hides the marker and shows that sheet's pen model. It also adds one dot
	                // under parentfordots on every frame the trigger stays held.
	                if(GM.CurrentMovementManager.Hands[1].Input.TriggerPressed){
	                    // The checks run in order 1, 2, 3, so if two references are in range, only
	                    // the first one gets dots.
	                    if(Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref1.transform.position) < 0.05f){
	                        marker.SetActive(false);
	                        pengeoonpaper1.SetActive(true);
	                        Instantiate(dots, penref1.transform.position, penref1.transform.rotation, parentfordots.transform);
	                    }
	                    else if(Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref2.transform.position) < 0.05f){
	                        marker.SetActive(false);
	                        pengeoonpaper2.SetActive(true);
	                        Instantiate(dots, penref2.transform.position, penref2.transform.rotation, parentfordots.transform);
	                    }
	                    else if(Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref3.transform.position) < 0.05f){
	                        marker.SetActive(false);
	                        pengeoonpaper3.SetActive(true);
	                        Instantiate(dots, penref3.transform.position, penref3.transform.rotation, parentfordots.transform);
	                    }
	                    else if(Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref1.transform.position) > 0.05f
	                   && Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref2.transform.position) > 0.05f
	                   && Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref3.transform.position) > 0.05f){
	                        marker.SetActive(true);
	                        pengeoonpaper1.SetActive(false);
	                        pengeoonpaper2.SetActive(false);
	                        pengeoonpaper3.SetActive(false);
	                    } 
	                } 
	                else if(GM.CurrentMovementManager.Hands[1].Input.TriggerPressed == false){
	                    marker.SetActive(true);
	                    pengeoonpaper1.SetActive(false);
	                    pengeoonpaper2.SetActive(false);
	                    pengeoonpaper3.SetActive(false);
	                }            
	            }
	            else{
	                // When markerswitch is at or below 45, the marker returns to markerholder with
	                // zero local offset.
	                marker.transform.SetParent(markerholder);
	                marker.transform.localPosition = new Vector3(0f,0f,0f);
	                marker.transform.localEulerAngles = new Vector3(0,0,0);
	            }

                //FOV
                if(fovSwitch.transform.localEulerAngles.x < 45){
                    // The normal 60 degrees applies when fovSwitch is below 45, otherwise the
                    // zoomed 15.
                    cam.fieldOfView = 60;
                }
                else{
                    cam.fieldOfView = 15;
                }

	            //GUN
				GM.CurrentMovementManager.transform.position = sitpos.transform.position;
				GM.CurrentMovementManager.transform.eulerAngles = sitpos.transform.eulerAngles;
				// The player is pinned to sitpos every frame. The guns and the camera respond only
				// while a hand holds jsjs.
				if(jsjs.m_hand != null){
					if(jsjs.m_hand.Input.TriggerPressed){
						// Only the selected cannon's sear is released; the other one is engaged.
						if(gunSwitch.transform.localEulerAngles.x > 45){
							// If gunSwitch is past 45, g_105mmCannon is the selected gun;
							// otherwise it is g_40mmCannon.
							g_40mmCannon.EngageSeer();
							g_105mmCannon.ReleaseSeer();
						}
						else{
							g_105mmCannon.EngageSeer();
							g_40mmCannon.ReleaseSeer();
						}
					}
					else{
						// With no trigger pressed, both sears are engaged and neither cannon
						// fires.
						g_40mmCannon.EngageSeer();	
						g_105mmCannon.EngageSeer();
					}
					// X and Y drop by 5 times num1 and num2 each second. For example, num1 at 1
					// for 2 seconds takes X from 30 to 20, and then the clamps below hold both in
					// 0 to 60.
					X -= 5f* jsjs.num1 * Time.deltaTime;
					Y -= 5f* jsjs.num2 * Time.deltaTime;
					if(X > 60){
						X = 60;
					}
					else if(X < 0){
						X = 0;
					}
					if(Y > 60){
						Y = 60;
					}
					else if(Y < 0){
						Y = 0;
					}
					c_CameraRot.transform.localEulerAngles = new Vector3(X,Y,0);

					// Both gun mounts turn toward the laser only while the laser object is active
					// in the hierarchy.
					if(laser.activeInHierarchy == true){
					AxisLookAt(g_40mmRot.transform,laser.transform.position,Vector3.forward);
					AxisLookAt(g_105mmRot.transform,laser.transform.position,Vector3.forward);

					}
				}
            }
        }

		/// <summary>
		/// Turns tr_self by the rotation that carries its directionAxis onto the direction toward
		/// lookPos, then clears the local z angle. For example, an axis 90 degrees off the target
		/// turns 90 degrees about the cross product of the two directions.
		/// </summary>
		private void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
		{
			Quaternion originalRotation = tr_self.rotation;

			//Rotate to face the right rotation
			Vector3 v3dir = lookPos - tr_self.position;
		    Vector3 v3dirAxis = tr_self.rotation * directionAxis;
		    // The cross product gives the turn's axis and its direction, because Vector3.Angle
		    // returns only an unsigned size.
		    Vector3 axis = Vector3.Cross(v3dirAxis, v3dir).normalized;
		    float ang = Vector3.Angle(v3dirAxis, v3dir);
		    tr_self.rotation = Quaternion.AngleAxis(ang, axis) * originalRotation;

			// Zeroing local z removes any roll that the world-space turn added, relative to the
			// parent.
			tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, tr_self.localEulerAngles.y, 0);
		}
    }
}
