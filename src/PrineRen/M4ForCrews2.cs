/*
 * Claims up to two scene objects named GUNID and renames the first M4PILOT and the second M4CPG,
 * so later lookups skip them. Each gun docks at its own mount while its fire selector mode is 0,
 * and a nonzero mode sets it free at the scene root. When rot1 or rot2 is below 45 degrees on z,
 * that gun's selector is forced back to 0.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class M4ForCrews2 : MonoBehaviour
    {
        public string GUNID;
        public GameObject GUNPILOT, GUNCPG, rot1, rot2;
        public ClosedBoltWeapon grabPilot, grabCPG;
        public Transform gunposPilot, gunposCPG;
        public Rigidbody gunrigpilot, gunrigcpg;

        void Start()
        {
        }

        void Update()
        {
            if(GUNPILOT == null){ 
                if(GameObject.Find(GUNID) != null){
                    GUNPILOT = GameObject.Find(GUNID);
                    // The rename is what lets the CPG lookup below find a second, different object
                    // with the original name.
                    GUNPILOT.name = "M4PILOT";
                    grabPilot = GUNPILOT.gameObject.GetComponent<ClosedBoltWeapon>();
                    gunrigpilot = GUNPILOT.gameObject.GetComponent<Rigidbody>();
                }
            }
            else if(GUNPILOT != null){
                if(grabPilot.m_fireSelectorMode == 0){
                    gunrigpilot.useGravity = false;
                    GUNPILOT.transform.SetParent(gunposPilot);
                    GUNPILOT.transform.localEulerAngles = new Vector3(0,0,0);
                    GUNPILOT.transform.localPosition = new Vector3(0,0,0);
                }
                else if(grabPilot.m_fireSelectorMode != 0){
                    GUNPILOT.transform.SetParent(null);
                }

                // The CPG gun is searched for only in the else branch, so it is claimed on a later
                // frame than the pilot gun.
                if(GUNCPG == null){ 
                    if(GameObject.Find(GUNID) != null){
                        GUNCPG = GameObject.Find(GUNID);
                        GUNCPG.name = "M4CPG";
                        grabCPG = GUNCPG.gameObject.GetComponent<ClosedBoltWeapon>();
                        gunrigcpg = GUNCPG.gameObject.GetComponent<Rigidbody>();
                    }
                }
                else if(GUNCPG != null){
                    if(grabCPG.m_fireSelectorMode == 0){
                        gunrigcpg.useGravity = false;
                        GUNCPG.transform.SetParent(gunposCPG);
                        GUNCPG.transform.localEulerAngles = new Vector3(0,0,0);
                        GUNCPG.transform.localPosition = new Vector3(0,0,0);
                    }
                    else if(grabCPG.m_fireSelectorMode != 0){
                        GUNCPG.transform.SetParent(null);
                    }
                }
            }
            // These resets run after docking, so a selector forced to 0 docks its gun on the next
            // frame.
            if(grabPilot != null){
                if(rot1.transform.localEulerAngles.z < 45){
                    grabPilot.m_fireSelectorMode = 0;
                }
            }
            if(grabCPG != null){
                if(rot2.transform.localEulerAngles.z < 45){
                    grabCPG.m_fireSelectorMode = 0;
                }
            }
        }
    }
}
