/*
 * Lets the right hand hold a marker and draw dots on two surfaces. While the local x rotation of
 * markerswitch is above 45, the marker is parented to the right hand. Each pen reference follows
 * the hand, flattened onto its parent's local z = 0 plane and clamped to a 0.5 × 0.5 square.
 * Holding the trigger within 0.05 of a reference hides the hand marker and shows that surface's
 * pen, and past 75% trigger a dot is spawned there every frame. Lowering the switch returns the
 * marker to markerholder.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class TriggerMarker : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        public GameObject marker;

        public Transform markerholder;

        public GameObject markerswitch;

        public GameObject dots;

        public GameObject penref1;

        public GameObject penref2;

        public GameObject pengeoonpaper1;

        public GameObject pengeoonpaper2;

        public GameObject parentfordots1;

        public GameObject parentfordots2;

        void Update()
        {
            if (markerswitch.transform.localEulerAngles.x > 45)
            {
                // The marker is parented first and then given a zero local pose, so it sits
                // exactly at the hand.
                marker.transform.SetParent(GM.CurrentMovementManager.RightHand.transform);
                marker.transform.localEulerAngles = new Vector3(0, 0, 0);
                marker.transform.localPosition = new Vector3(0, 0, 0);

                penref1.transform.position = GM.CurrentMovementManager.RightHand.transform.position;
                penref2.transform.position = GM.CurrentMovementManager.RightHand.transform.position;

                // The hand's local x and y are kept, z is flattened to 0, and x and y are capped
                // at ±0.25; for example, local (0.4, 0.1, 0.03) becomes (0.25, 0.1, 0).
                penref1.transform.localPosition = new Vector3(
                        Mathf.Clamp(penref1.transform.localPosition.x, -0.25f, 0.25f),
                        Mathf.Clamp(penref1.transform.localPosition.y, -0.25f, 0.25f),
                        0f
                        );

                penref2.transform.localPosition = new Vector3(
                    Mathf.Clamp(penref2.transform.localPosition.x, -0.25f, 0.25f),
                    Mathf.Clamp(penref2.transform.localPosition.y, -0.25f, 0.25f),
                    0f
                    );

                if (GM.CurrentMovementManager.Hands[1].Input.TriggerPressed)
                {

                    // This distance measures how far the hand is from its flattened point, so
                    // under 0.05 means the hand is near the surface and inside the square. Surface
                    // 1 is checked first and wins when both qualify.
                    if (Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref1.transform.position) < 0.05f)
                    {
                        marker.SetActive(false);

                        pengeoonpaper1.SetActive(true);

                        if (GM.CurrentMovementManager.Hands[1].Input.TriggerFloat > 0.75f)
                        {
                            // One dot is spawned per frame while the trigger is past 0.75,
                            // parented under parentfordots1 so the dots move with it.
                            Instantiate(dots, penref1.transform.position, penref1.transform.rotation, parentfordots1.transform);
                        }
                    }

                    else if (Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref2.transform.position) < 0.05f)
                    {
                        marker.SetActive(false);

                        pengeoonpaper2.SetActive(true);

                        if (GM.CurrentMovementManager.Hands[1].Input.TriggerFloat > 0.75f)
                        {
                            Instantiate(dots, penref2.transform.position, penref2.transform.rotation, parentfordots2.transform);
                        }
                    }

                    else if (Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref1.transform.position) > 0.05f && Vector3.Distance(GM.CurrentMovementManager.RightHand.transform.position, penref2.transform.position) > 0.05f)
                    {
                        // This runs only when the hand is more than 0.05 from both references; at
                        // exactly 0.05, the previous visibility is kept.
                        marker.SetActive(true);

                        pengeoonpaper1.SetActive(false);
                        pengeoonpaper2.SetActive(false);
                    }
                }

                else
                {
                    marker.SetActive(true);

                    pengeoonpaper1.SetActive(false);
                    pengeoonpaper2.SetActive(false);
                }

            }

            else
            {
                // Switch down: the marker goes back to markerholder at its local origin with zero
                // rotation.
                marker.transform.SetParent(markerholder);
                marker.transform.localPosition = new Vector3(0, 0, 0);
                marker.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
}
