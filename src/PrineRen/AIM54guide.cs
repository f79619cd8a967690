/*
 * Turns spoken phrases and a cockpit lever into missile launches at the live Sosig nearest the
 * forward axis of FireArm. A KeywordRecognizer maps each phrase to Lockon or FireMissile, which
 * only raise the lockon and fire flags, and FixedUpdate consumes those flags. While the local x
 * rotation of autogear is above 45, every physics step calls FindTarget, moves mark onto the
 * chosen link and rotates the voice objects to show the state. A launch needs lockon set before
 * fire and alternates between drL and drR. Each shot clears both flags and starts a coolDownTime
 * wait.
 */
using FistVR;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Windows.Speech;


namespace PrineRen
{
    public class AIM54guide : MonoBehaviour
    {

        public GameObject capturevoice;

        public GameObject nocandovoice;

        public GameObject rogervoice;

        KeywordRecognizer keyword;

        /// <summary>
        /// Phrase-to-action table whose keys are also the vocabulary given to the recognizer, so
        /// the phrases heard and the actions run come from one list.
        /// </summary>
        Dictionary<string, System.Action> dic = new Dictionary<string, System.Action>();

        /// <summary>
        /// L and R pick which Derringer fires next, and each shot swaps them; with these defaults
        /// the first shot comes from drR.
        /// </summary>
        public bool L = false;
        public bool R = true;

        public GameObject mark;

        public GameObject autogear;

        public Derringer drL;

        public Derringer drR;

        public GameObject reticle;

        public SosigLink sosigLink;

        private float nextFireTime = 0;

        private float coolDownTime = 3;

        private bool lockon = false;

        private bool fire = false;

        public float EngageRange = 15;
        public float EngageAngle = 45;
        public float PrecisionAngle = 5;
        public GameObject FireArm;
        public LayerMask LatchingMask;
        public LayerMask BlockingMask;

        public void Lockon()
        {
            lockon = true;
        }

        public void FireMissile()
        {
            fire = true;
        }

        void Start()
        {
            mark.transform.localPosition = new Vector3(0, 0, 0);
            dic.Add("Jester,Lock him.", Lockon);
            dic.Add("Jester,Lock target.", Lockon);
            dic.Add("Jester,Fire.", FireMissile);
            dic.Add("Jester,Shoot him.", FireMissile);
            dic.Add("Jester,Launch Missile.", FireMissile);
            keyword = new KeywordRecognizer(dic.Keys.ToArray());
            keyword.OnPhraseRecognized += Keyword_OnPhraseRecognized;
            keyword.Start();
        }

        private void Keyword_OnPhraseRecognized(PhraseRecognizedEventArgs args)
        {
            Debug.Log(args.text);
            // The recognized text is one of the dictionary keys passed to the recognizer, so the
            // indexer finds the matching Lockon or FireMissile action.
            dic[args.text].Invoke();

        }

        void FixedUpdate()
        {
            // With the lever below 45, mark is parked at its local origin and both mark and
            // reticle are hidden.
            if (autogear.transform.localEulerAngles.x < 45)
            {
                mark.transform.localPosition = new Vector3(0, 0, 0);
                mark.SetActive(false);
                reticle.SetActive(false);
            }

            if (autogear.transform.localEulerAngles.x > 45)
            {
                // The target is searched again on each physics step, so it can change or be lost
                // between the two voice commands.
                sosigLink = FindTarget();
                if (sosigLink == null)
                {
                    mark.transform.localPosition = new Vector3(0, 0, 0);
                    mark.SetActive(false);
                    reticle.SetActive(false);
                    capturevoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                }

                else if (sosigLink != null)
                {
                    mark.SetActive(true);
                    mark.transform.position = sosigLink.transform.position;
                    reticle.SetActive(true);
                    // The x rotation of capturevoice, 0 or 90, follows whether a target is
                    // currently held.
                    capturevoice.transform.localEulerAngles = new Vector3(90, 0, 0);

                    // Without a lock, a fire request is answered by rotating nocandovoice and is
                    // then dropped, while lockon stays false.
                    if (lockon == false)
                    {
                        if (fire == true)
                        {
                            fire = false;
                            nocandovoice.transform.localEulerAngles = new Vector3(90, 0, 0);
                        }
                    }

                    else if (lockon == true)
                    {
                        // rogervoice stays rotated while the lock is held and is reset only when a
                        // missile leaves.
                        rogervoice.transform.localEulerAngles = new Vector3(90, 0, 0);
                        if (fire == true)
                        {
                            if (nextFireTime <= Time.time)
                            {
                                // Only the L-only and R-only combinations fire, and each branch
                                // swaps them, so launches alternate between the left and right
                                // barrels.
                                if (L == true && R == false)
                                {
                                    nocandovoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                    rogervoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                    drL.FireBarrel(0);
                                    L = false;
                                    R = true;
                                    fire = false;
                                    lockon = false;
                                }

                                else if (L == false && R == true)
                                {
                                    nocandovoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                    rogervoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                    drR.FireBarrel(0);
                                    L = true;
                                    R = false;
                                    fire = false;
                                    lockon = false;
                                }


                                // This runs after any attempt that passed the time check. With
                                // coolDownTime 3, a launch at Time.time 20 holds the next one
                                // until 23.
                                nextFireTime = Time.time + coolDownTime;

                            }
                        }
                    }
                }
            }
        }

        private SosigLink FindTarget()
        {
            // The capsule radius is the half-width of the engagement cone at full range; with the
            // defaults, 15 * tan(22.5°) ≈ 6.21.
            float radius = EngageRange * Mathf.Tan(0.5f * EngageAngle * Mathf.Deg2Rad);
            // The capsule runs from FireArm out to EngageRange along its forward axis and collects
            // LatchingMask colliders; the angle test below trims this volume back to a cone.
            Collider[] colliders = Physics.OverlapCapsule(FireArm.transform.position, FireArm.transform.position + FireArm.transform.forward * EngageRange, radius, LatchingMask);
            List<Rigidbody> bodies = new List<Rigidbody>();
            for (int i = 0; i < colliders.Length; i++)
            {
                // Several colliders can share one rigidbody, so each body is collected and scored
                // only once.
                if (colliders[i].attachedRigidbody != null && !bodies.Contains(colliders[i].attachedRigidbody))
                {
                    bodies.Add(colliders[i].attachedRigidbody);
                }
            }
            SosigLink result = null;
            // maxAngle starts at EngageAngle and shrinks to each accepted angle, so the body
            // closest to the forward axis wins and anything at or beyond EngageAngle is ignored.
            float maxAngle = EngageAngle;
            for (int j = 0; j < bodies.Count; j++)
            {
                SosigLink link = bodies[j].GetComponent<SosigLink>();
                if (link != null && link.S.BodyState != Sosig.SosigBodyState.Dead)
                {
                    Vector3 from = bodies[j].transform.position - FireArm.transform.position;
                    // The angle is measured to the hit body's position, not to the link chosen
                    // below.
                    float angle = Vector3.Angle(from, FireArm.transform.forward);
                    Sosig s = link.S;
                    SosigLink sosigLinkCenterMass;
                    // Inside PrecisionAngle the aim point is Links[0], otherwise Links[1]; for
                    // example, a body at 3° with the default 5 picks Links[0].
                    if (angle <= PrecisionAngle)
                    {
                        sosigLinkCenterMass = s.Links[0];
                    }
                    else
                    {
                        sosigLinkCenterMass = s.Links[1];
                    }
                    // A candidate is kept only if the line from FireArm to the chosen link crosses
                    // no BlockingMask collider, with triggers ignored.
                    if (angle < maxAngle && !Physics.Linecast(FireArm.transform.position, sosigLinkCenterMass.transform.position, BlockingMask, QueryTriggerInteraction.Ignore))
                    {
                        result = sosigLinkCenterMass;
                        maxAngle = angle;
                    }
                }
            }
            // Returns null when nothing in range passes the checks, and FixedUpdate then hides
            // mark and reticle.
            return result;
        }

        private void OnDestroy()
        {
            // The recognizer is stopped, unsubscribed and then disposed, so it is released
            // together with this component.
            keyword.Stop();
            keyword.OnPhraseRecognized -= Keyword_OnPhraseRecognized;
            keyword.Dispose();
        }
    }
}
