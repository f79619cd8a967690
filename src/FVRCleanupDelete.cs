/*
 * Declares a component whose Start and Update are both empty, so adding it to an object does
 * nothing.
 */
using UnityEngine;

public class FVRCleanupDelete : MonoBehaviour {
    void Start () {
        
    }
	
	void Update () {
		
	}
}
