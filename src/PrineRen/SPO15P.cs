/*
 * Drives a threat-warning display from bodies that touch this object's trigger. OnTriggerStay
 * collects rigidbodies named as radar sources or missiles into two lists. FixedUpdate prunes both
 * lists to 1500 units, picks the nearest and second-nearest entry of each, swings yaw-only pointer
 * transforms toward them with AxisLookAtY, and switches direction, range and tracking lamps from
 * the pointers' yaw and the nearest missile's distance. Radars raise a locked state and missiles a
 * shot state; the two never hold at once, so one set of direction lamps serves both. Pointers are
 * aimed before the lists are refreshed, so each step aims at the previous step's targets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrineRen
{
    public class SPO15P : MonoBehaviour
    {
        /// <summary>
        /// Its volume is rewritten every FixedUpdate from the knob's local X rotation.
        /// </summary>
        public AudioSource beep;

        /// <summary>
        /// Only this object's local X Euler angle is read, divided by 180 to give the beep volume.
        /// </summary>
        public GameObject volknob;

        [System.NonSerialized]
        public Transform nearestAI;
        /// <summary>
        /// Rigidbodies of colliders named "RadarTrigger"; filled by OnTriggerStay without
        /// duplicates and emptied of destroyed or distant entries in FixedUpdate.
        /// </summary>
        public List<UnityEngine.Rigidbody> currentAI = new List<Rigidbody>();
        /// <summary>
        /// Rigidbodies of colliders named "MissileCore", kept under the same rules as currentAI.
        /// </summary>
        public List<UnityEngine.Rigidbody> currentAI2 = new List<Rigidbody>();
        public bool see1;
        public bool see2;
        public bool exist1;
        public bool exist2;

        public GameObject MainRadarType;
        public GameObject RadarType;

        public GameObject Ready;

        /// <summary>
        /// Range bar for the nearest missile: R1 lights at 1600 units or closer, and each next lamp
        /// needs 100 units less, down to R16 at 100 or closer.
        /// </summary>
        public GameObject R1;
        public GameObject R2;
        public GameObject R3;
        public GameObject R4;
        public GameObject R5;
        public GameObject R6;
        public GameObject R7;
        public GameObject R8;
        public GameObject R9;
        public GameObject R10;
        public GameObject R11;
        public GameObject R12;
        public GameObject R13;
        public GameObject R14;
        public GameObject R15;
        public GameObject R16;

        /// <summary>
        /// Direction lamps for the second-nearest radar (pointer Y) or the second-nearest missile
        /// (pointer YM), chosen by yaw sector of the pointer.
        /// </summary>
        public GameObject R10D;
        public GameObject R30D;
        public GameObject R50D;
        public GameObject R90D;
        public GameObject L10D;
        public GameObject L30D;
        public GameObject L50D;
        public GameObject L90D;

        /// <summary>
        /// Same sectors as the lamps above, driven by the nearest radar (pointer MainY) or the
        /// nearest missile (pointer MainYM).
        /// </summary>
        public GameObject R10DM;
        public GameObject R30DM;
        public GameObject R50DM;
        public GameObject R90DM;
        public GameObject L10DM;
        public GameObject L30DM;
        public GameObject L50DM;
        public GameObject L90DM;

        /// <summary>
        /// RearRight and RearLeft cover yaw 110 to 180 and 180 to 250 for the second targets, and
        /// the Main pair does the same for the nearest targets.
        /// </summary>
        public GameObject UPnLOW;
        public GameObject Tracking;
        public GameObject MainRearRight;
        public GameObject MainRearLeft;
        public GameObject RearRight;
        public GameObject RearLeft;

        /// <summary>
        /// After FixedUpdate, locked is true only while a radar is present and no missile is, and
        /// shot is true whenever any missile is present.
        /// </summary>
        public bool locked = false;
        public bool shot = false;
        public bool tracking;

        /// <summary>
        /// Nearest and second-nearest radar bodies, recomputed every step, so they are not
        /// serialized.
        /// </summary>
        [System.NonSerialized]
        public GameObject SAMRADARMain;
        [System.NonSerialized]
        public GameObject SAMRADAR;
        /// <summary>
        /// Nearest and second-nearest missile bodies, recomputed every step like the radar fields.
        /// </summary>
        [System.NonSerialized]
        public GameObject MainMissile;
        [System.NonSerialized]
        public GameObject Missile;

        /// <summary>
        /// Countdown in seconds; while a missile is present, tracking flips each time it reaches
        /// zero, and it is reset to 0.15.
        /// </summary>
        public float cd = 0.15f;

        /// <summary>
        /// Pointer transforms turned only about local Y toward a target; their yaw from 0 to 360
        /// selects which direction lamp lights.
        /// </summary>
        public GameObject MainY;
        public GameObject Y;
        public GameObject MainYM;
        public GameObject YM;


        
        /// <summary>
        /// Returns the game object of the order-th closest non-null body, with order counted from
        /// 1, or null when the list is null or empty, order is out of range, or fewer non-null
        /// bodies exist than order. Example: distances 300, 100, 200 with order 2 sort to 100, 200,
        /// 300 and give the body at 200.
        /// </summary>
        public GameObject GetGameObjectByDistanceOrder(Transform player, List<Rigidbody> objects, int order = 1)
        {
            if (objects == null || objects.Count == 0 || order < 1 || order > objects.Count)
                return null;

            // Pairs each body with its distance so the sort below compares distances only.
            List<RigidbodyDistance> distanceList = new List<RigidbodyDistance>();
            foreach (Rigidbody rb in objects)
            {
                if (rb != null)
                {
                    float distance = Vector3.Distance(player.position, rb.transform.position);
                    distanceList.Add(new RigidbodyDistance(rb, distance));
                }
            }

            // Null entries are skipped above, so the count is checked again after filtering.
            if (order > distanceList.Count)
                return null;

            // Ascending sort, so index order - 1 holds the wanted rank.
            distanceList.Sort((a, b) => a.distance.CompareTo(b.distance));
            return distanceList[order - 1].rigidbody.gameObject;
        }
        /// <summary>
        /// Linear scan for the closest body. It returns null for an empty list or when the first
        /// entry is null, even if later entries exist; FixedUpdate removes nulls before calling it.
        /// </summary>
        public GameObject GetNearestGameObject(Transform player, List<Rigidbody> objects)
        {
            GameObject gameObj = null;

            // The first entry seeds the minimum, so the loop starts at index 1.
            if (objects.Count > 0 && objects[0] != null)
            {
                gameObj = objects[0].gameObject;
                float minDistance = Vector3.Distance(player.position, objects[0].transform.position);

                for (int i = 1; i < objects.Count; i++)
                {
                    if (objects[i] == null) continue;
                    float distance = Vector3.Distance(player.position, objects[i].transform.position);
                    // A strict comparison keeps the earlier entry when two distances are equal.
                    if (minDistance > distance)
                    {
                        minDistance = distance;
                        gameObj = objects[i].gameObject;
                    }
                }
            }
            return gameObj;
        }
        /// <summary>
        /// Runs for every collider staying in this object's trigger. Only colliders whose own game
        /// object carries a Rigidbody are considered, and the exact object name decides which list
        /// receives it.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (other.gameObject.GetComponent<Rigidbody>() != null)
            {
                Rigidbody Rb = other.gameObject.GetComponent<Rigidbody>();

                if (other.gameObject.name == "RadarTrigger")
                {
                    // The Contains check matters because this callback repeats every physics step
                    // while contact lasts; without it the same body would be added again each
                    // step.
                    if (!currentAI.Contains(Rb))
                    {
                        currentAI.Add(Rb);
                    }
                }
                if (other.gameObject.name == "MissileCore")
                {
                    if (!currentAI2.Contains(Rb))
                    {
                        currentAI2.Add(Rb);
                    }
                }
            }
        }

        void FixedUpdate()
        {
            // These targets come from the previous step, since the lists are refreshed further
            // down in this method.
            if (MainMissile != null)
            {
                AxisLookAtY(MainYM.transform, MainMissile.transform.position, Vector3.forward);
            }
            if (Missile != null)
            {
                AxisLookAtY(YM.transform, Missile.transform.position, Vector3.forward);
            }
            else
            {
                // With no second missile, YM is set to yaw 0, and yaw 0 falls in no lamp sector,
                // so its lamps all switch off.
                YM.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            // Example: a knob at X 90 gives volume 0.5; X 180 gives 1.
            beep.volume = volknob.transform.localEulerAngles.x / 180;

            if (SAMRADARMain != null) AxisLookAtY(MainY.transform, SAMRADARMain.transform.position, Vector3.forward);

            // Losing the nearest radar clears both radar states and the second radar, and zeroes
            // both radar pointers so no radar lamp reads from a stale angle.
            if (SAMRADARMain == null)
            {
                shot = false;
                locked = false;
                SAMRADAR = null;
                Y.transform.localEulerAngles = new Vector3(0, 0, 0);
                MainY.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            if (SAMRADAR != null) AxisLookAtY(Y.transform, SAMRADAR.transform.position, Vector3.forward);

            // Yaw 0 lies in no sector, so zeroing Y darkens the lamps it drives.
            if (SAMRADAR == null)
            {
                Y.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            if (currentAI != null)
            {
                // Walks backwards so removing entry i does not shift the entries still to be
                // checked. A destroyed body compares equal to null and is dropped, as is any body
                // more than 1500 units away.
                for (int i = currentAI.Count - 1; i >= 0; i--)
                {
                    if (
                        currentAI[i] == null ||
                        Vector3.Distance(gameObject.transform.position, currentAI[i].gameObject.transform.position) > 1500
                        )
                    {
                        // Entries are unique, so removing by value removes this same index.
                        currentAI.Remove(currentAI[i]);
                    }
                }

                // After pruning, the nearest radar becomes the main target and the second-nearest,
                // or null when fewer than two remain, the second target.
                SAMRADARMain = GetNearestGameObject(gameObject.transform, currentAI);
                SAMRADAR = GetGameObjectByDistanceOrder(gameObject.transform, currentAI, 2);
            }

            if (currentAI2 != null)
            {
                for (int i1 = currentAI2.Count - 1; i1 >= 0; i1--)
                {
                    if (
                        currentAI2[i1] == null ||
                        Vector3.Distance(gameObject.transform.position, currentAI2[i1].gameObject.transform.position) > 1500
                        )
                    {
                        currentAI2.Remove(currentAI2[i1]);
                    }
                }
                // Same selection for missiles; with one missile, Missile becomes null and its
                // pointer is zeroed next step.
                MainMissile = GetNearestGameObject(gameObject.transform, currentAI2);
                Missile = GetGameObjectByDistanceOrder(gameObject.transform, currentAI2, 2);
            }
            // Any missile in range sets shot, and none clears it, so shot always reflects this
            // step's missile list.
            if (MainMissile != null || Missile != null) { shot = true; }
            if (MainMissile == null && Missile == null) { shot = false; }

            // A radar locks only while no missile is present; a missile clears the lock so the
            // shared direction lamps follow missiles instead.
            if (SAMRADARMain != null || SAMRADAR != null)
            {
            if (shot == false)
            {
                locked = true;
            }
            else if (shot == true)
            {
                locked = false;
            }
        }

        if (SAMRADARMain == null && SAMRADAR == null)
        {
            locked = false;
        }


            // While locked, each radar pointer's yaw picks one lamp. Sectors: R10D above 0 to 20,
            // R30D to 40, R50D to 70, R90D to 110, RearRight above 110 and below 180, RearLeft
            // above 180 and below 250, L90D 250 up to 290, L50D to 320, L30D to 340, L10D 340 up
            // to 360. Example: yaw 335 lights L30D only.
            if (locked == true)
            {
                tracking = true;

                UPnLOW.SetActive(true);

                // The else condition always holds for an angle between 0 and 360, so RearLeft
                // switches off whenever yaw is outside 180 to 250.
                if (Y.transform.localEulerAngles.y > 180 && Y.transform.localEulerAngles.y < 250) { RearLeft.SetActive(true); } else if (
                   (Y.transform.localEulerAngles.y <= 180 || Y.transform.localEulerAngles.y >= -110))
            { RearLeft.SetActive(false); }

            if (Y.transform.localEulerAngles.y < 180 && Y.transform.localEulerAngles.y > 110) { RearRight.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y >= 180 || Y.transform.localEulerAngles.y <= 110))
            { RearRight.SetActive(false); }


            // Left sectors include their lower bound and right sectors their upper bound, so at
            // yaw 250 L90D lights and RearLeft does not, and at 110 R90D lights and RearRight does
            // not.
            if (Y.transform.localEulerAngles.y < 360 && Y.transform.localEulerAngles.y >= 340) { L10D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y >= 360 || Y.transform.localEulerAngles.y < 340))
            { L10D.SetActive(false); }

            if (Y.transform.localEulerAngles.y < 340 && Y.transform.localEulerAngles.y >= 320) { L30D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y >= 340 || Y.transform.localEulerAngles.y < 320))
            { L30D.SetActive(false); }

            if (Y.transform.localEulerAngles.y < 320 && Y.transform.localEulerAngles.y >= 290) { L50D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y >= 320 || Y.transform.localEulerAngles.y < 290))
            { L50D.SetActive(false); }

            if (Y.transform.localEulerAngles.y < 290 && Y.transform.localEulerAngles.y >= 250) { L90D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y >= 290 || Y.transform.localEulerAngles.y < 250))
            { L90D.SetActive(false); }


            // Yaw exactly 0 or exactly 180 matches no lamp, which is why the zeroed pointers show
            // nothing.
            if (Y.transform.localEulerAngles.y > 0 && Y.transform.localEulerAngles.y <= 20) { R10D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y <= 0 || Y.transform.localEulerAngles.y > 20))
            { R10D.SetActive(false); }

            if (Y.transform.localEulerAngles.y > 20 && Y.transform.localEulerAngles.y <= 40) { R30D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y <= 20 || Y.transform.localEulerAngles.y > 40))
            { R30D.SetActive(false); }

            if (Y.transform.localEulerAngles.y > 40 && Y.transform.localEulerAngles.y <= 70) { R50D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y <= 40 || Y.transform.localEulerAngles.y > 70))
            { R50D.SetActive(false); }

            if (Y.transform.localEulerAngles.y > 70 && Y.transform.localEulerAngles.y <= 110) { R90D.SetActive(true); } else if (
               (Y.transform.localEulerAngles.y <= 70 || Y.transform.localEulerAngles.y > 110))
            { R90D.SetActive(false); }


            // The nearest radar uses the same sectors on MainY to drive the lamps whose names end
            // in M and the Main rear lamps.
            if (MainY.transform.localEulerAngles.y > 180 && MainY.transform.localEulerAngles.y < 250) { MainRearLeft.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y <= 180 || MainY.transform.localEulerAngles.y >= -110))
            { MainRearLeft.SetActive(false); }

            if (MainY.transform.localEulerAngles.y < 180 && MainY.transform.localEulerAngles.y > 110) { MainRearRight.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y >= 180 || MainY.transform.localEulerAngles.y <= 110))
            { MainRearRight.SetActive(false); }


            if (MainY.transform.localEulerAngles.y < 360 && MainY.transform.localEulerAngles.y >= 340) { L10DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y >= 360 || MainY.transform.localEulerAngles.y < 340))
            { L10DM.SetActive(false); }

            if (MainY.transform.localEulerAngles.y < 340 && MainY.transform.localEulerAngles.y >= 320) { L30DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y >= 340 || MainY.transform.localEulerAngles.y < 320))
            { L30DM.SetActive(false); }

            if (MainY.transform.localEulerAngles.y < 320 && MainY.transform.localEulerAngles.y >= 290) { L50DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y >= 320 || MainY.transform.localEulerAngles.y < 290))
            { L50DM.SetActive(false); }

            if (MainY.transform.localEulerAngles.y < 290 && MainY.transform.localEulerAngles.y >= 250) { L90DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y >= 290 || MainY.transform.localEulerAngles.y < 250))
            { L90DM.SetActive(false); }


            if (MainY.transform.localEulerAngles.y > 0 && MainY.transform.localEulerAngles.y <= 20) { R10DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y <= 0 || MainY.transform.localEulerAngles.y > 20))
            { R10DM.SetActive(false); }

            if (MainY.transform.localEulerAngles.y > 20 && MainY.transform.localEulerAngles.y <= 40) { R30DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y <= 20 || MainY.transform.localEulerAngles.y > 40))
            { R30DM.SetActive(false); }

            if (MainY.transform.localEulerAngles.y > 40 && MainY.transform.localEulerAngles.y <= 70) { R50DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y <= 40 || MainY.transform.localEulerAngles.y > 70))
            { R50DM.SetActive(false); }

            if (MainY.transform.localEulerAngles.y > 70 && MainY.transform.localEulerAngles.y <= 110) { R90DM.SetActive(true); } else if (
               (MainY.transform.localEulerAngles.y <= 70 || MainY.transform.localEulerAngles.y > 110))
            { R90DM.SetActive(false); }
        }



        // With neither radar lock nor missile, every direction and rear lamp is switched off and
        // tracking is cleared.
        if (shot == false && locked == false)
        {
            R10D.SetActive(false);
            L10D.SetActive(false);
            R10DM.SetActive(false);
            L10DM.SetActive(false);

            R30D.SetActive(false);
            L30D.SetActive(false);
            R30DM.SetActive(false);
            L30DM.SetActive(false);

            R50D.SetActive(false);
            L50D.SetActive(false);
            R50DM.SetActive(false);
            L50DM.SetActive(false);

            R90D.SetActive(false);
            L90D.SetActive(false);
            R90DM.SetActive(false);
            L90DM.SetActive(false);

            RearLeft.SetActive(false);
            RearRight.SetActive(false);
            MainRearLeft.SetActive(false);
            MainRearRight.SetActive(false);

            tracking = false;
        }



            // While a missile is present the Tracking lamp blinks: with a 0.02 second step, cd
            // goes 0.15, 0.13 and so on, reaching -0.01 on the eighth step, so tracking flips
            // about every 0.15 seconds.
            if (shot == true)
            {
                UPnLOW.SetActive(true);

                // Time.deltaTime inside FixedUpdate returns the fixed step length.
                cd -= Time.deltaTime;

                if (cd <= 0)
                {
                    cd = 0.15f;
                    tracking = !tracking;
                }

                if (MainMissile != null)
                {
                    // Each distance band is tested on its own. Example: at 750 units, R1 through
                    // R9 light and R10 through R16 stay off. Because the list keeps only bodies
                    // within 1500, R1 and R2 are lit whenever MainMissile exists.
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1600) { R1.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1600) { R1.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1500) { R2.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1500) { R2.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1400) { R3.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1400) { R3.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1300) { R4.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1300) { R4.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1200) { R5.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1200) { R5.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1100) { R6.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1100) { R6.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 1000) { R7.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 1000) { R7.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 900) { R8.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 900) { R8.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 800) { R9.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 800) { R9.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 700) { R10.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 700) { R10.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 600) { R11.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 600) { R11.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 500) { R12.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 500) { R12.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 400) { R13.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 400) { R13.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 300) { R14.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 300) { R14.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 200) { R15.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 200) { R15.SetActive(false); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) <= 100) { R16.SetActive(true); }
                    if (Vector3.Distance(gameObject.transform.position, MainMissile.transform.position) > 100) { R16.SetActive(false); }

                }
                // Missiles reuse the radar sector table, with YM driving the plain lamps; since
                // locked is false whenever shot is true, the radar block above never writes these
                // lamps in the same step.
                if (YM.transform.localEulerAngles.y > 180 && YM.transform.localEulerAngles.y < 250) { RearLeft.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y <= 180 || YM.transform.localEulerAngles.y >= -110))
                { RearLeft.SetActive(false); }

                if (YM.transform.localEulerAngles.y < 180 && YM.transform.localEulerAngles.y > 110) { RearRight.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y >= 180 || YM.transform.localEulerAngles.y <= 110))
                { RearRight.SetActive(false); }


                if (YM.transform.localEulerAngles.y < 360 && YM.transform.localEulerAngles.y >= 340) { L10D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y >= 360 || YM.transform.localEulerAngles.y < 340))
                { L10D.SetActive(false); }

                if (YM.transform.localEulerAngles.y < 340 && YM.transform.localEulerAngles.y >= 320) { L30D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y >= 340 || YM.transform.localEulerAngles.y < 320))
                { L30D.SetActive(false); }

                if (YM.transform.localEulerAngles.y < 320 && YM.transform.localEulerAngles.y >= 290) { L50D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y >= 320 || YM.transform.localEulerAngles.y < 290))
                { L50D.SetActive(false); }

                if (YM.transform.localEulerAngles.y < 290 && YM.transform.localEulerAngles.y >= 250) { L90D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y >= 290 || YM.transform.localEulerAngles.y < 250))
                { L90D.SetActive(false); }


                if (YM.transform.localEulerAngles.y > 0 && YM.transform.localEulerAngles.y <= 20) { R10D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y <= 0 || YM.transform.localEulerAngles.y > 20))
                { R10D.SetActive(false); }

                if (YM.transform.localEulerAngles.y > 20 && YM.transform.localEulerAngles.y <= 40) { R30D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y <= 20 || YM.transform.localEulerAngles.y > 40))
                { R30D.SetActive(false); }

                if (YM.transform.localEulerAngles.y > 40 && YM.transform.localEulerAngles.y <= 70) { R50D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y <= 40 || YM.transform.localEulerAngles.y > 70))
                { R50D.SetActive(false); }

                if (YM.transform.localEulerAngles.y > 70 && YM.transform.localEulerAngles.y <= 110) { R90D.SetActive(true); } else if (
                   (YM.transform.localEulerAngles.y <= 70 || YM.transform.localEulerAngles.y > 110))
                { R90D.SetActive(false); }


                // MainYM drives the M lamps and the Main rear lamps for the nearest missile.
                // MainYM is not zeroed when no missile remains, but this block then does not run.
                if (MainYM.transform.localEulerAngles.y > 180 && MainYM.transform.localEulerAngles.y < 250) { MainRearLeft.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y <= 180 || MainYM.transform.localEulerAngles.y >= -110))
                { MainRearLeft.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y < 180 && MainYM.transform.localEulerAngles.y > 110) { MainRearRight.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y >= 180 || MainYM.transform.localEulerAngles.y <= 110))
                { MainRearRight.SetActive(false); }


                if (MainYM.transform.localEulerAngles.y < 360 && MainYM.transform.localEulerAngles.y >= 340) { L10DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y >= 360 || MainYM.transform.localEulerAngles.y < 340))
                { L10DM.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y < 340 && MainYM.transform.localEulerAngles.y >= 320) { L30DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y >= 340 || MainYM.transform.localEulerAngles.y < 320))
                { L30DM.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y < 320 && MainYM.transform.localEulerAngles.y >= 290) { L50DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y >= 320 || MainYM.transform.localEulerAngles.y < 290))
                { L50DM.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y < 290 && MainYM.transform.localEulerAngles.y >= 250) { L90DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y >= 290 || MainYM.transform.localEulerAngles.y < 250))
                { L90DM.SetActive(false); }


                if (MainYM.transform.localEulerAngles.y > 0 && MainYM.transform.localEulerAngles.y <= 20) { R10DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y <= 0 || MainYM.transform.localEulerAngles.y > 20))
                { R10DM.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y > 20 && MainYM.transform.localEulerAngles.y <= 40) { R30DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y <= 20 || MainYM.transform.localEulerAngles.y > 40))
                { R30DM.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y > 40 && MainYM.transform.localEulerAngles.y <= 70) { R50DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y <= 40 || MainYM.transform.localEulerAngles.y > 70))
                { R50DM.SetActive(false); }

                if (MainYM.transform.localEulerAngles.y > 70 && MainYM.transform.localEulerAngles.y <= 110) { R90DM.SetActive(true); } else if (
                   (MainYM.transform.localEulerAngles.y <= 70 || MainYM.transform.localEulerAngles.y > 110))
                { R90DM.SetActive(false); }

            }

            else if (shot == false)
            {
                // Clears the whole range bar when no missile is present, including states set
                // while one was.
                R1.SetActive(false);
                R2.SetActive(false);
                R3.SetActive(false);
                R4.SetActive(false);
                R5.SetActive(false);
                R6.SetActive(false);
                R7.SetActive(false);
                R8.SetActive(false);
                R9.SetActive(false);
                R10.SetActive(false);
                R11.SetActive(false);
                R12.SetActive(false);
                R13.SetActive(false);
                R14.SetActive(false);
                R15.SetActive(false);
                R16.SetActive(false);
            }



        // Mirrors tracking onto the Tracking lamp every step, after shot has toggled it or the
        // idle branch has cleared it.
        if (tracking)
        {
            Tracking.SetActive(true);
        }
        else if (!tracking)
        {
            Tracking.SetActive(false);
        }
    }

        //Use this if your model looks horizontal
        void AxisLookAtX(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {
            // Rotates the transform about the cross product of its current pointing axis and the
            // target direction, by the angle between them (0 to 180 degrees), so directionAxis
            // ends up facing lookPos.
            Quaternion rot_self = tr_self.rotation;
            Vector3 dir_look = lookPos - tr_self.position;
            Vector3 dir_myforward = tr_self.rotation * directionAxis;
            Vector3 axis = Vector3.Cross(dir_myforward, dir_look).normalized;
            float theta = Vector3.Angle(dir_myforward, dir_look);
            tr_self.rotation = Quaternion.AngleAxis(theta, axis) * rot_self;

            // Keeps only the local X angle, so the transform pitches toward the target without
            // yawing or rolling.
            tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, 0, 0);
        }

        /// <summary>
        /// Turns the chosen axis toward lookPos the same way as AxisLookAtX, then keeps only yaw.
        /// FixedUpdate reads the resulting local Y angle, reported from 0 to 360, to pick direction
        /// lamps.
        /// </summary>
        void AxisLookAtY(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {
            Quaternion rot_self = tr_self.rotation;
            Vector3 dir_look = lookPos - tr_self.position;
            Vector3 dir_myforward = tr_self.rotation * directionAxis;
            Vector3 axis = Vector3.Cross(dir_myforward, dir_look).normalized;
            float theta = Vector3.Angle(dir_myforward, dir_look);
            tr_self.rotation = Quaternion.AngleAxis(theta, axis) * rot_self;

            // Dropping X and Z leaves the pointer swinging flat, so a target above or below only
            // changes the yaw.
            tr_self.localEulerAngles = new Vector3(0, tr_self.localEulerAngles.y, 0);
        }

        /// <summary>
        /// Holds one body and its distance from the player so GetGameObjectByDistanceOrder can sort
        /// by distance.
        /// </summary>
        private class RigidbodyDistance
        {
            public Rigidbody rigidbody;
            public float distance;

            public RigidbodyDistance(Rigidbody rb, float dist)
            {
                rigidbody = rb;
                distance = dist;
            }
        }
    }
}
