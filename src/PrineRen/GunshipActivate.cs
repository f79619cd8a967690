/*
 * Waits until switchAct passes 45 degrees, then spawns AC at the player's movement manager and
 * removes itself.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class GunshipActivate : MonoBehaviour
    {
        public GameObject switchAct, AC;

        void Start()
        {
        }
        
        void Update()
        {
        	if(switchAct.transform.localEulerAngles.x > 45){
	            Instantiate(AC, GM.CurrentMovementManager.transform.position, GM.CurrentMovementManager.transform.rotation);
	        	// Destroying only this component runs OnDestroy, which then destroys the whole
	        	// GameObject.
	        	Destroy(this);
        	}
        }

        void OnDestroy()
        {
        	Destroy(this.gameObject);
        }
    }
}
