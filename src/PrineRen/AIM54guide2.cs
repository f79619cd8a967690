/*
 * Runs a voice- and switch-driven fire-control loop for missile launches. Spoken phrases only set
 * the lockon and fire flags; each physics step then reads the cockpit switches to act on them.
 * When autogear's local X angle is above 45, the jester flipper picks the mode: off runs a radar
 * path that spawns an enemy aircraft, tracks enemy1 with scope markers and finds targets through
 * FindEnemy; on runs a Sosig path through FindTarget. Both paths share lockon, fire, nextFireTime
 * and the L/R pair that chooses drL or drR. Voice feedback is shown by turning capturevoice,
 * nocandovoice and rogervoice to 90 or 0 degrees on X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Windows.Speech;
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class AIM54guide2 : MonoBehaviour
    {
        public GameObject capturevoice;
        public GameObject nocandovoice;
        public GameObject rogervoice;
        /// <summary>
        /// Created and started in Start from dic's keys, and stopped in OnDestroy.
        /// </summary>
        private KeywordRecognizer keyword;
        public GameObject mark;
        public GameObject autogear;
        public Derringer drL;
        public Derringer drR;
        public GameObject reticle;
        public SosigLink sosigLink;
        public AR15HandleSightFlipper jester;
        public GameObject quadlantirn;
        public GameObject quadRadar;
        public GameObject enemy1;
        public GameObject radarM1;
        public GameObject Mark1;
        public GameObject Marker1;
        public AR15HandleSightFlipper Mtrigger1;
        public LineRenderer LR;
        public LineRenderer LR2;
        public string enemyname;
        public AR15HandleSightFlipper MissileTrig;
        public AudioSource button;
        public string enemyAirCraft1;
        public GameObject enemyAirCraftPrefab;
        /// <summary>
        /// Maps each exact phrase to the action it runs. The recognizer can only report phrases
        /// that are keys here, which is why the handler indexes it directly.
        /// </summary>
        private Dictionary<string, Action> dic = new Dictionary<string, Action>();
        /// <summary>
        /// L and R pick the next barrel: the left branch needs L set and R clear, the right branch
        /// the reverse. If both are set equal in the inspector, no branch fires but the cooldown
        /// still restarts.
        /// </summary>
        public bool L = false;
        public bool R = true;
        public GameObject FireArm;
        public LayerMask LatchingMask;
        public LayerMask BlockingMask;
        /// <summary>
        /// Earliest Time.time at which a launch may happen. Each launch attempt pushes it
        /// coolDownTime (3 s) ahead.
        /// </summary>
        private float nextFireTime = 0f;
        private float coolDownTime = 3f;
        /// <summary>
        /// Set by voice, by the MissileTrig press or by holding Mtrigger1. Cleared after a launch
        /// or when the lock is released.
        /// </summary>
        private bool lockon = false;
        private bool fire = false;
        /// <summary>
        /// Objects FindEnemy has already accepted. Anything listed here is skipped by later
        /// searches.
        /// </summary>
        public List<GameObject> datalink = new List<GameObject>();
        /// <summary>
        /// Seconds left before another enemy aircraft may spawn. It is reset to 5 only when a spawn
        /// happens.
        /// </summary>
        public float cd = 5;
        public float cd2 = 7.5f;

        /// <summary>
        /// EngageRange is the length of the search capsule. EngageAngle is the full cone angle,
        /// which sets the capsule radius and the widest accepted angle. PrecisionAngle decides
        /// which Sosig link is aimed at.
        /// </summary>
        public float EngageRange = 15f;
        public float EngageAngle = 45f;
        public float PrecisionAngle = 5f;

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
            // The recognizer only reports phrases that match one of dic's keys exactly, including
            // the punctuation.
            keyword = new KeywordRecognizer(dic.Keys.ToArray());
            keyword.OnPhraseRecognized += Keyword_OnPhraseRecognized;
            keyword.Start();
        }

        private void Keyword_OnPhraseRecognized(PhraseRecognizedEventArgs args)
        {
            Debug.Log(args.text);
            // The recognized text is always one of the registered keys, so the lookup finds the
            // action that sets either lockon or fire.
            dic[args.text]();
        }

        void FixedUpdate()
        {
            // MissileTrig works as a momentary button. When found in the small-aperture state, it
            // plays the click and is flipped back at once, so each press is handled in a single
            // step. A press while locked turns into a fire request.
            if (!MissileTrig.m_isLargeAperture)
            {
                button.Play();
                MissileTrig.m_isLargeAperture = true;
                if (lockon)
                {
                    fire = true;
                }
            }
            // At or below 45 degrees the sight and mark are hidden. At exactly 45 neither this
            // block nor the next one runs, so that step changes nothing.
            if (autogear.transform.localEulerAngles.x < 45)
            {
                mark.transform.localPosition = new Vector3(0, 0, 0);
                mark.SetActive(false);
                reticle.SetActive(false);
            }


            if (autogear.transform.localEulerAngles.x > 45)
            {
                if (!jester.m_isLargeAperture)
                {
                    for (int i = datalink.Count - 1; i >= 0; i--)
                    {
                        if (datalink[i] != null)
                        {
                            datalink.Remove(datalink[i]);
                        }
                    }

                    quadlantirn.SetActive(false);
                    quadRadar.SetActive(true);
                    // Both countdowns run down once per physics step. When nothing is spawned, cd
                    // simply stays at or below zero.
                    cd -= Time.deltaTime;
                    cd2 -= Time.deltaTime;
                    // A new enemy spawns only when none named enemyAirCraft1 exists, the countdown
                    // has expired, and this object is above 220. It appears at height 200 directly
                    // below; for example, flying at y 300 places it 100 units beneath.
                    if (GameObject.Find(enemyAirCraft1) == null && cd <= 0)
                    {
                        if (gameObject.transform.position.y > 220)
                        {
                            GameObject.Instantiate(enemyAirCraftPrefab, new Vector3(gameObject.transform.position.x, 200, gameObject.transform.position.z), transform.rotation);
                            cd = 5;
                        }
                    }
                    // Losing the target sets Mtrigger1 back to large aperture, which releases the
                    // lock below. The scope markers are reset before a new FindEnemy search.
                    if (enemy1 == null)
                    {
                        Mtrigger1.m_isLargeAperture = true;
                        enemy1 = FindEnemy();
                        radarM1.transform.localPosition = new Vector3(0, 0, 0);
                        Mark1.transform.localPosition = new Vector3(0, 0, 0);
                        Marker1.transform.localPosition = new Vector3(0, 0, 0);
                        Mark1.SetActive(false);
                        Marker1.SetActive(false);
                    }
                    if (enemy1 != null)
                    {
                        // Moving radarM1 to the enemy's world position makes its local position
                        // equal the enemy's offset in the radar's parent frame.
                        radarM1.transform.position = enemy1.transform.position;
                        // Offsets are scaled onto the scope face: sideways X by 0.00075 and
                        // forward Z by 0.00025. For example, an enemy 200 units to the side and
                        // 1000 ahead maps to (0.15, 0.25).
                        Mark1.transform.localPosition = new Vector3(radarM1.transform.localPosition.x * 0.00075f, radarM1.transform.localPosition.z * 0.00025f, 0);
                        Marker1.transform.localPosition = new Vector3(radarM1.transform.localPosition.x * 0.00075f, radarM1.transform.localPosition.z * 0.00025f, 0);
                        // The scope window is x in [-0.25, 0.25] and y in [0, 0.5]. This matches
                        // an enemy within about 333 units sideways and 0 to 2000 units ahead,
                        // found by dividing the window limits by the scale factors.
                        if (Mark1.transform.localPosition.x < -0.25f || Mark1.transform.localPosition.x > 0.25f || Mark1.transform.localPosition.y < 0 || Mark1.transform.localPosition.y > 0.5f)
                        {
                            Mark1.SetActive(false);
                            Marker1.SetActive(false);
                        }
                        else if (Mark1.transform.localPosition.x >= -0.25f && Mark1.transform.localPosition.x <= 0.25f
                            && Mark1.transform.localPosition.y >= 0 && Mark1.transform.localPosition.y <= 0.5f)
                        {
                            Mark1.SetActive(true);
                            Marker1.SetActive(true);
                        }
                    }
                    // Mtrigger1 in the small-aperture state means the pilot is holding a lock.
                    // Because lockon is re-asserted every step, a launch that clears it only lasts
                    // until the next step while the switch stays flipped.
                    if (!Mtrigger1.m_isLargeAperture)
                    {
                        reticle.SetActive(true);
                        mark.SetActive(true);
                        mark.transform.position = enemy1.transform.position;
                        lockon = true;
                        // The line renderers run from their origin to the markers and are hidden
                        // whenever the marker leaves the scope window.
                        LR.SetPosition(1, Mark1.transform.localPosition);
                        LR2.SetPosition(1, Marker1.transform.localPosition);
                        if (Mark1.transform.localPosition.x < -0.25f || Mark1.transform.localPosition.x > 0.25f || Mark1.transform.localPosition.y < 0 || Mark1.transform.localPosition.y > 0.5f)
                        {
                            LR.enabled = false;
                            LR2.enabled = false;
                        }
                        else if (Mark1.transform.localPosition.x >= -0.25f && Mark1.transform.localPosition.x <= 0.25f
                            && Mark1.transform.localPosition.y >= 0 && Mark1.transform.localPosition.y <= 0.5f)
                        {
                            LR.enabled = true;
                            LR2.enabled = true;
                        }

                    }
                    // With the lock released, the sight, mark and lines collapse back to their
                    // origin and lockon is cleared.
                    if (Mtrigger1.m_isLargeAperture)
                    {
                        reticle.SetActive(false);
                        mark.SetActive(false);
                        mark.transform.localPosition = new Vector3(0, 0, 0);
                        LR.SetPosition(1, new Vector3(0, 0, 0));
                        LR2.SetPosition(1, new Vector3(0, 0, 0));
                        LR.enabled = false;
                        LR2.enabled = false;
                        lockon = false;
                    }
                    if (fire)
                    {
                        if (nextFireTime <= Time.time)
                        {
                            // The left branch runs when only L is set, else the right branch when
                            // only R is set, so one launch fires one barrel. Each branch fires its
                            // barrel, swaps the pair, and clears fire and lockon.
                            if (L && !R)
                            {
                                drL.FireBarrel(0);
                                L = false;
                                R = true;
                                fire = false;
                                lockon = false;
                            }
                            else if (!L && R)
                            {
                                drR.FireBarrel(0);
                                L = true;
                                R = false;
                                fire = false;
                                lockon = false;
                            }
                            // The cooldown restarts whenever the timer allowed a launch, whether
                            // or not a barrel fired.
                            nextFireTime = Time.time + coolDownTime;
                        }
                    }
                }
                // In Sosig mode the radar markers stay hidden, and FindTarget is called again
                // every step, so the mark follows whichever link is currently best.
                if (jester.m_isLargeAperture)
                {
                    Mark1.SetActive(false);
                    Marker1.SetActive(false);
                    sosigLink = FindTarget();
                    if (sosigLink == null)
                    {
                        mark.transform.localPosition = new Vector3(0, 0, 0);
                        mark.SetActive(false);
                        reticle.SetActive(false);
                        // capturevoice turned to 90 degrees signals a captured target; 0 degrees
                        // means there is none.
                        capturevoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else if (sosigLink != null)
                    {
                        mark.SetActive(true);
                        mark.transform.position = sosigLink.transform.position;
                        reticle.SetActive(true);
                        capturevoice.transform.localEulerAngles = new Vector3(90, 0, 0);
                        // A fire request without a lock is dropped at once and nocandovoice is
                        // raised, so the request never waits for a later lock.
                        if (!lockon)
                        {
                            if (fire)
                            {
                                fire = false;
                                nocandovoice.transform.localEulerAngles = new Vector3(90, 0, 0);
                            }

                        }
                        else if (lockon)
                        {
                            // rogervoice is raised while locked. Both replies are turned back to 0
                            // when a barrel actually fires; as above, the else lets one launch
                            // fire only one barrel.
                            rogervoice.transform.localEulerAngles = new Vector3(90, 0, 0);
                            if (fire)
                            {
                                if (nextFireTime <= Time.time)
                                {
                                    if (L && !R)
                                    {
                                        nocandovoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                        rogervoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                        drL.FireBarrel(0);
                                        L = false;
                                        R = true;
                                        fire = false;
                                        lockon = false;
                                    }
                                    else if (!L && R)
                                    {
                                        nocandovoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                        rogervoice.transform.localEulerAngles = new Vector3(0, 0, 0);
                                        drR.FireBarrel(0);
                                        L = true;
                                        R = false;
                                        fire = false;
                                        lockon = false;
                                    }
                                    nextFireTime = Time.time + coolDownTime;
                                }
                            }
                        }
                    }

                }
            }


        }

        /// <summary>
        /// Returns the link of the living Sosig whose body lies closest to FireArm's forward axis
        /// inside the search capsule and has a clear line of sight. Returns null when there is
        /// none.
        /// </summary>
        private SosigLink FindTarget()
        {
            // The capsule radius is the cone's half-width at full range: 15 × tan(22.5°) ≈ 6.2
            // with the default range of 15 and angle of 45.
            float radius = EngageRange * Mathf.Tan(0.5f * EngageAngle * Mathf.Deg2Rad);
            Collider[] colliders = Physics.OverlapCapsule(FireArm.transform.position, FireArm.transform.position + FireArm.transform.forward * EngageRange, radius, LatchingMask);

            List<Rigidbody> bodies = new List<Rigidbody>();
            for (int i = 0; i < colliders.Length; i++)
            {
                // Rigidbodies are deduplicated so that a body with several colliders is judged
                // only once.
                if (colliders[i].attachedRigidbody != null && !bodies.Contains(colliders[i].attachedRigidbody))
                {
                    bodies.Add(colliders[i].attachedRigidbody);
                }
            }

            SosigLink result = null;
            // maxAngle starts at EngageAngle and shrinks to each accepted angle. Later candidates
            // must therefore be strictly nearer the axis, and on a tie the earlier one stays.
            float maxAngle = this.EngageAngle;

            for (int j = 0; j < bodies.Count; j++)
            {
                SosigLink link = bodies[j].GetComponent<SosigLink>();
                if (link != null && link.S.BodyState != Sosig.SosigBodyState.Dead)
                {

                    Vector3 from = bodies[j].transform.position - FireArm.transform.position;
                    float angle = Vector3.Angle(from, FireArm.transform.forward);


                    SosigLink sosigLinkCenterMass;
                    Sosig s = link.S;
                    // Within PrecisionAngle the aim goes to Links[0]; otherwise it goes to
                    // Links[1]. The angle is measured to the rigidbody, but the sight check uses
                    // the chosen link.
                    if (angle <= this.PrecisionAngle)
                    {
                        sosigLinkCenterMass = s.Links[0];
                    }
                    else
                    {
                        sosigLinkCenterMass = s.Links[1];
                    }
                    // Linecast against BlockingMask ignores triggers. Any hit means the view
                    // is blocked and the candidate is skipped.
                    if (angle < maxAngle && !Physics.Linecast(FireArm.transform.position, sosigLinkCenterMass.transform.position, BlockingMask, QueryTriggerInteraction.Ignore))
                    {
                        result = sosigLinkCenterMass;
                        maxAngle = angle;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Uses the same capsule and angle search as FindTarget, but matches rigidbody objects
        /// named enemyname that are not yet in datalink. Returns the one nearest the forward axis,
        /// or null.
        /// </summary>
        private GameObject FindEnemy()
        {
            float radius = EngageRange * Mathf.Tan(0.5f * EngageAngle * Mathf.Deg2Rad);
            Collider[] colliders = Physics.OverlapCapsule(FireArm.transform.position, FireArm.transform.position + FireArm.transform.forward * EngageRange, radius, LatchingMask);

            List<Rigidbody> bodies = new List<Rigidbody>();
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].attachedRigidbody != null && !bodies.Contains(colliders[i].attachedRigidbody))
                {
                    bodies.Add(colliders[i].attachedRigidbody);
                }
            }

            GameObject result = null;
            float maxAngle = this.EngageAngle;

            for (int j = 0; j < bodies.Count; j++)
            {
                string name = bodies[j].gameObject.name;
                if (!datalink.Contains(bodies[j].gameObject))
                {
                    if ((name != null) && (name == this.enemyname))
                    {
                        Vector3 from = bodies[j].transform.position - FireArm.transform.position;
                        float angle = Vector3.Angle(from, FireArm.transform.forward);
                        GameObject candidate;

                        if (angle <= this.PrecisionAngle)
                        {
                            candidate = bodies[j].gameObject;
                        }
                        else
                        {
                            candidate = bodies[j].gameObject;
                        }

                        if (angle < maxAngle && !Physics.Linecast(FireArm.transform.position, candidate.transform.position, BlockingMask, QueryTriggerInteraction.Ignore))
                        {

                            result = candidate;
                            // Every candidate that beats the current best is added to datalink,
                            // including ones later replaced by a nearer one. All of them are
                            // skipped by later searches.
                            datalink.Add(candidate);
                            maxAngle = angle;
                        }
                    }
                }

            }
            return result;
        }

        void OnDestroy()
        {
            // Stops and releases the recognizer so that no phrase event reaches this component
            // once it is destroyed.
            keyword.Stop();
            keyword.OnPhraseRecognized -= Keyword_OnPhraseRecognized;
            keyword.Dispose();
        }

    }
}
