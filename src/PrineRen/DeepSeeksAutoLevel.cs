/*
 * Holds a helicopter level and at a fixed height once both lever and engine are turned to 45
 * degrees or more. On engagement FixedUpdate records the current height as targetAltitude, builds
 * fresh PID controllers and disables the manual ManipulateObject parts, the stick and throttle
 * colliders, and TRC. Each step, pitch and roll from the body's attitude and the height error feed
 * PIDController.Update, and the outputs become target angles that cyclicX, cyclicY and collectiveZ
 * ease toward. Dropping either part below 45 degrees hands control back and clears the lock, so
 * the next engagement records a new height.
 */
using UnityEngine;
using FistVR;
using H3VRUtils.MonoScripts.VisualModifiers;
namespace PrineRen
{

    [RequireComponent(typeof(Rigidbody))]

    public class DeepSeeksAutoLevel : MonoBehaviour
    {
        [Header("Control Surfaces")]
        public Transform cyclicX; // Pitch (X-axis)
        public Transform cyclicY; // Roll (Y-axis)
        public Transform collectiveZ; // Collective (Z-axis)
        private Rigidbody rb;
        private PIDController pitchPID;
        private PIDController rollPID;
        private PIDController altitudePIDController;
        public GameObject lever;
        public GameObject engine;
        [Header("Stabilization Settings")]
        public float maxCyclicAngle = 15f; // Max tilt for cyclic
        public float maxCollectiveAngle = 50f; // Max tilt for collective
        public float stabilizationSpeed = 2f; // Speed of stabilization response
        public float targetAltitude = 100f; // Default altitude (adjustable)
        /// <summary>
        /// Set on the first engaged step and cleared when control is handed back, so targetAltitude
        /// is captured once per engagement.
        /// </summary>
        public bool isHeightLocked = false;
        public ManipulateObject X;
        public ManipulateObject Y;
        public ManipulateObject Z;
        public Collider Stick;
        public Collider Throttle;
        public ConstantForce TRC;
        [Header("PID Settings")]
        public Vector3 angularPID = new Vector3(0.5f, 0.1f, 0.2f);
        public Vector3 altitudePID = new Vector3(0.8f, 0.05f, 0.3f);

        void Start()
        {
            rb = GetComponent<Rigidbody>();

            // Initialize PID controllers
            pitchPID = new PIDController(angularPID.x, angularPID.y, angularPID.z);
            rollPID = new PIDController(angularPID.x, angularPID.y, angularPID.z);
            altitudePIDController = new PIDController(altitudePID.x, altitudePID.y, altitudePID.z);
        }

        void FixedUpdate()
        {
            // Both parts must be at 45 degrees or more; the disengage test below is its exact
            // complement, so exactly one branch runs each step.
            if (lever.transform.localEulerAngles.x >= 45f && engine.transform.localEulerAngles.x >= 45f)
            {
                if (!isHeightLocked)
                {
                    targetAltitude = gameObject.transform.position.y;    // Lock altitude on first detection
                    isHeightLocked = true;
                    // Each engagement starts its controllers afresh, with no error summed before.
                    pitchPID = new PIDController(angularPID.x, angularPID.y, angularPID.z);
                    rollPID = new PIDController(angularPID.x, angularPID.y, angularPID.z);
                    altitudePIDController = new PIDController(altitudePID.x, altitudePID.y, altitudePID.z);
                }
                X.enabled = false;
                Y.enabled = false;
                Z.enabled = false;
                Stick.enabled = false;
                Throttle.enabled = false;
                StabilizeAngularMotion();
                StabilizeAltitude();
                TRC.enabled = false;
            }

            if (lever.transform.localEulerAngles.x < 45f || engine.transform.localEulerAngles.x < 45f)
            {
                // The manual inputs are re-enabled on every disengaged step, not just once.
                isHeightLocked = false;
                X.enabled = true;
                Y.enabled = true;
                Z.enabled = true;
                Stick.enabled = true;
                Throttle.enabled = true;
                TRC.enabled = true;
            }
        }

        void StabilizeAngularMotion()
        {
            // Calculate pitch and roll adjustments using PID
            Vector3 attitude = rb.rotation.eulerAngles;
            // Euler angles come back in the 0–360 range; folding values above 180 makes a
            // 350-degree tilt read as -10, so the error's sign matches the direction of tilt.
            attitude = new Vector3(
                attitude.x > 180 ? attitude.x - 360 : attitude.x,
                attitude.y > 180 ? attitude.y - 360 : attitude.y,
                attitude.z > 180 ? attitude.z - 360 : attitude.z
            );
            Vector3 angularVelocityDegrees = rb.angularVelocity * Mathf.Rad2Deg;

            // The error is the negated angle, aiming for zero tilt, and the negated angular rate
            // is the derivative term; a +10 degree pitch gives an error of -10.
            float pitchInput = pitchPID.Update(-attitude.x, -angularVelocityDegrees.x, Time.fixedDeltaTime);
            UpdateCyclicX(pitchInput);

            // Roll is read from the body's z angle but written to cyclicY's y axis.
            float rollInput = rollPID.Update(-attitude.z, -angularVelocityDegrees.z, Time.fixedDeltaTime);
            UpdateCyclicY(rollInput);
        }
        void StabilizeAltitude()
        {
            // Calculate altitude difference and PID adjustments
            float helicopterY = transform.position.y;
            float altitudeError = targetAltitude - helicopterY;
            float verticalVelocity = rb.velocity.y;

            // The derivative is the negated climb rate, so climbing toward the target damps the
            // push.
            float collectiveAdjustment = altitudePIDController.Update(altitudeError, -verticalVelocity, Time.fixedDeltaTime);
            UpdateCollective(collectiveAdjustment);
        }

        void UpdateCyclicX(float input)
        {
            if (cyclicX == null) return;

            // The target is centred on 15 degrees and, with the defaults, clamped to 0–30; an
            // input of 3 at stabilizationSpeed 2 gives 21. LerpAngle then covers fixedDeltaTime ×
            // stabilizationSpeed of the gap each step, which is 0.04 at a 0.02 step.
            float targetAngle = Mathf.Clamp(input * stabilizationSpeed + 15, 15 - maxCyclicAngle, 15 + maxCyclicAngle);
            Vector3 currentRotation = cyclicX.localEulerAngles;
            currentRotation.x = Mathf.LerpAngle(currentRotation.x, targetAngle, Time.fixedDeltaTime * stabilizationSpeed);
            cyclicX.localEulerAngles = currentRotation;
        }

        void UpdateCyclicY(float input)
        {

            if (cyclicY == null) return;

            float targetAngle = Mathf.Clamp(input * stabilizationSpeed + 15, 15 - maxCyclicAngle, 15 + maxCyclicAngle);
            Vector3 currentRotation = cyclicY.localEulerAngles;
            currentRotation.y = Mathf.LerpAngle(currentRotation.y, targetAngle, Time.fixedDeltaTime * stabilizationSpeed);
            cyclicY.localEulerAngles = currentRotation;
        }

        void UpdateCollective(float input)
        {
            if (collectiveZ == null) return;

            // Input is scaled by maxCollectiveAngle and clamped to 4–50 with the defaults, so an
            // input of 0.5 gives 25, and zero or negative input holds 4.
            float targetAngle = Mathf.Clamp(input * maxCollectiveAngle, 4, maxCollectiveAngle);
            Vector3 currentRotation = collectiveZ.localEulerAngles;
            currentRotation.z = Mathf.LerpAngle(currentRotation.z, targetAngle, Time.fixedDeltaTime * stabilizationSpeed);
            collectiveZ.localEulerAngles = currentRotation;
        }

        // PID Controller implementation
        public class PIDController
        {
            private float kP;
            private float kI;
            private float kD;

            private float integral;
            private float previousError;

            public PIDController(float p, float i, float d)
            {
                kP = p;
                kI = i;
                kD = d;
            }

            public float Update(float error, float derivative, float deltaTime)
            {
                // The integral sums error × deltaTime for the life of the instance, which is why
                // FixedUpdate rebuilds the controllers on each engagement.
                integral += error * deltaTime;

                // The derivative term uses the rate the caller passes in, not a difference between
                // errors.
                float result = kP * error + kI * integral + kD * derivative;
                previousError = error;

                return result;
            }
        }
    }

}
