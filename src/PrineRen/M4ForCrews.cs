/*
 * Once the item registered under GUNID has loaded, it is spawned, and whenever no hand holds it,
 * it docks at gunpos with gravity off.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class M4ForCrews : MonoBehaviour
    {
        public string GUNID;
        public GameObject GUN;
        public FVRPhysicalObject grab;
        public Transform gunpos;
        public Rigidbody gunrig;

        void Start()
        {
        }

        void Update()
        {
            if(GUN == null){
                if(IM.OD.ContainsKey(GUNID)){
                // The async load is polled every frame, and nothing is spawned until loader.Result
                // is non-null.
                AnvilCallback<GameObject> loader = IM.OD[GUNID].GetGameObjectAsync();
                    if(loader.Result != null){
                        // The item is spawned as a child of gunpos.
                        GUN = Instantiate(loader.Result, gunpos.transform);
                        grab = GUN.gameObject.GetComponent<FVRPhysicalObject>();
                        gunrig = GUN.gameObject.GetComponent<Rigidbody>();
                    }
                }
            }
            else if(GUN != null){
                if(grab.m_hand == null){
                    // This script never turns gravity back on after a hand takes the item.
                    gunrig.useGravity = false;
                    GUN.transform.SetParent(gunpos);
                    GUN.transform.localEulerAngles = new Vector3(0,0,0);
                    GUN.transform.localPosition = new Vector3(0,0,0);
                }
            }
        }
    }
}
