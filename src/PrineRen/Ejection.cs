/*
 * Detects an imminent crash or a pulled ejection handle, then plays out a timed ejection using
 * physics. Three checks in FixedUpdate can set wearecrashing, and nothing here clears it, so once
 * it is set the sequence runs on every later step. The canopy flies off at once. Then fuzetime
 * counts down at 2 per second and releases seat 1, seat 2 and each seat's parachute in turn. Each
 * stage adds its Rigidbody or joint only once, guarded by its rbadded flag, while the KillAfter
 * components are enabled again on every step.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class Ejection : MonoBehaviour
    {
        public Transform nose2;

        public GameObject gearlever;

        public GameObject seatobj1;
        public GameObject seatobj2;

        public KillAfter stick;
        public KillAfter throttle;
        public KillAfter towtrig;
        public KillAfter fuelingprobe;

        public GameObject jester;
        public GameObject canopybreak;
        public GameObject seat1ejt;
        public GameObject seat2ejt;

        public KillAfter killplane;
        public KillAfter killcanopy;
        public KillAfter killseat1;
        public KillAfter killseat2;

        public float canopyforce = 100;
        public float seat1force = 75;
        public float seat2force = 75;

        public GameObject speedneedle;

        public Rigidbody parachuterb1;
        public Rigidbody parachuterb2;

        public bool wearecrashing = false;
        public bool isejected = false;
        public bool seatsflied = false;
        public bool canopyflied = false;

        public GameObject ejectionhandle;

        public GameObject ejectionseat1;
        public GameObject ejectionseat2;

        public GameObject ejectionseatGeo1;
        public GameObject ejectionseatGeo2;

        public GameObject seatphys1;
        public GameObject seatphys2;

        public GameObject parachut1;
        public GameObject parachut2;

        public GameObject jestershout;

        // Raycast
        public GameObject vspeedneedle;

        public Transform nose; // 鼻部位置
        public float dangerrange = 10; // 检测范围
        public LayerMask lm; // 使用LayerMask来过滤射线检测的层

        /// <summary>
        /// Countdown for the ejection stages. With the default 10 and a rate of 2 per second, seat
        /// 1 goes about 0.5 s after the canopy, seat 2 at 1 s, parachute 1 at 2.5 s and parachute 2
        /// at 3 s.
        /// </summary>
        public float fuzetime = 10;
        public bool rbadded = false;
        public bool rbadded1 = false;
        public bool rbadded2 = false;
        public bool rbadded3 = false;
        public bool rbadded4 = false;


        void Start()
        {
        }

        void FixedUpdate()
        {
            if (wearecrashing)
            {
                killplane.enabled = true;
                stick.enabled = true;
                throttle.enabled = true;
                jestershout.SetActive(true);
                towtrig.enabled = true;
                fuelingprobe.enabled = true;
                if (!rbadded)
                {
                    // Canopy launch: an impulse upward of canopyforce and forward of 0.05 times
                    // the y rotation of speedneedle, so a needle at 200° adds 10 forward.
                    Rigidbody rb = canopy.AddComponent<Rigidbody>();

                    // If AddComponent returns null, no impulse or effect is applied, but rbadded
                    // is still set, so the add is not tried again.
                    if (rb != null)
                    {
                        rb.AddRelativeForce(
                            new Vector3(
                                0f,
                                canopyforce,
                                0.05f * speedneedle.transform.localEulerAngles.y
                                ),
                            ForceMode.Impulse
                            );
                        canopybreak.SetActive(true);
                    }

                    rbadded = true;
                }
                canopyflied = true;

                if (canopyflied == true)
                {
                    killcanopy.enabled = true;
                    // The count stops once it goes negative. In FixedUpdate, Time.deltaTime is the
                    // fixed step, so the rate is 2 per simulated second.
                    if (fuzetime >= 0)
                    { fuzetime -= 2f * Time.deltaTime; }
                }

                if (fuzetime < 9)
                {
                    if (!rbadded1)
                    {
                        Rigidbody rb = ejectionseat1.AddComponent<Rigidbody>();

                        if (rb != null)
                        {
                            // The seat gets the same impulse shape as the canopy, with seat1force
                            // as the upward part and the same speed-based forward push.
                            rb.AddRelativeForce(
                                new Vector3(
                                    0f,
                                    seat1force,
                                    0.05f * speedneedle.transform.localEulerAngles.y
                                    ),
                                ForceMode.Impulse
                                );
                            seat1ejt.SetActive(true);
                        }

                        rbadded1 = true;
                    }

                    killseat1.enabled = true;
                }

                if (fuzetime < 8)
                {
                    if (!rbadded2)
                    {
                        Rigidbody rb = ejectionseat2.AddComponent<Rigidbody>();

                        if (rb != null)
                        {
                            // Seat 2 gets the same impulse with seat2force, one unit of fuzetime
                            // (0.5 s) after seat 1.
                            rb.AddRelativeForce(
                                new Vector3(
                                    0f,
                                    seat2force,
                                    0.05f * speedneedle.transform.localEulerAngles.y
                                    ),
                                ForceMode.Impulse
                                );
                            seat2ejt.SetActive(true);
                        }

                        rbadded2 = true;
                    }

                    killseat2.enabled = true;
                }


                if (fuzetime < 5)
                {
                    if (!rbadded3)
                    {
                        // Parachute stage: the seat geometry gets its own body, the parachute and
                        // seat physics objects appear, and a FixedJoint ties ejectionseat1 to
                        // parachuterb1 so the seat moves with the chute.
                        ejectionseatGeo1.AddComponent<Rigidbody>();

                        rbadded3 = true;

                        parachut1.SetActive(true);
                        seatphys1.SetActive(true);
                        seatobj1.SetActive(true);

                        FixedJoint fj = ejectionseat1.AddComponent<FixedJoint>();
                        fj.connectedBody = parachuterb1;
                    }
                }

                if (fuzetime < 4)
                {
                    if (!rbadded4)
                    {
                        // Same steps as parachute 1, for seat 2 and parachuterb2, one unit of
                        // fuzetime later.
                        ejectionseatGeo2.AddComponent<Rigidbody>();

                        rbadded4 = true;

                        parachut2.SetActive(true);
                        seatphys2.SetActive(true);
                        seatobj2.SetActive(true);

                        FixedJoint fj = ejectionseat2.AddComponent<FixedJoint>();
                        fj.connectedBody = parachuterb2;
                    }
                }
            }

            // 检查jester是否激活
            if (jester.activeInHierarchy)
            {
                // The crash checks run only while jester is active in the hierarchy.
                RaycastHit hit;
                // 检查vspeedneedle的y轴旋转
                if (vspeedneedle.transform.localEulerAngles.y > 45 && vspeedneedle.transform.localEulerAngles.y < 171)
                {
                    // Steep descent: the y angle of vspeedneedle must lie strictly between 45 and
                    // 171, and something on lm must lie within dangerrange straight ahead of nose.
                    if (Physics.Raycast(nose.position, nose.forward, out hit, dangerrange, lm))
                    {
                        wearecrashing = true; // 条件满足，设置为 true
                    }
                }

                // Past 30 on the gear lever, both a hit ahead of nose and a hit below nose2 (along
                // -nose.up) are needed; the lower ray reaches 0.4 × dangerrange, which is 4 with
                // the default 10.
                if (gearlever.transform.localEulerAngles.x > 30)
                {
                    if (Physics.Raycast(nose.position, nose.forward, out hit, dangerrange, lm))
                    {
                        if (Physics.Raycast(nose2.position, -nose.up, out hit, 0.4f * dangerrange, lm))
                        {
                            wearecrashing = true; // 条件满足，设置为 true
                        }
                    }
                }

            }


            // The ejection handle starts the sequence whether or not jester is active.
            if (ejectionhandle.transform.localEulerAngles.x > 45)
            {
                wearecrashing = true; // 条件满足，设置为 true
            }
        }


        /// <summary>
        /// Canopy object that receives the Rigidbody and the launch impulse once the sequence
        /// starts.
        /// </summary>
        public GameObject canopy;
    }
}
