// Stand-in for the host game's player: the game manager (GM) with the current player body,
// movement manager, options and scene settings; the hands with their controller input.
using UnityEngine;

namespace FistVR
{
	public static class GM
	{
		public static PlayerBody CurrentPlayerBody;
		public static FVRMovementManager CurrentMovementManager;
		public static GameOptions Options = new GameOptions();
		public static SceneSettings CurrentSceneSettings;
		public static bool IsDead() => CurrentPlayerBody != null && CurrentPlayerBody.GetPlayerHealth() <= 0f;
	}

	public class GameOptions
	{
		public SimulationOptions SimulationOptions = new SimulationOptions();
		public MovementOptions MovementOptions = new MovementOptions();
		public ControlOptions ControlOptions = new ControlOptions();
	}

	public class SimulationOptions
	{
		public enum GravityMode { Realistic, None }
		public GravityMode PlayerGravityMode;
	}

	public class MovementOptions
	{
		public enum AXButtonSnapTurnMode { Snapturn, Off }
		public FVRMovementManager.MovementMode CurrentMovementMode;
		public AXButtonSnapTurnMode AXButtonSnapTurnState;
	}

	public class ControlOptions
	{
		public enum CoreControlMode { Standard, Streamlined }
		public CoreControlMode CCM;
	}

	public class SceneSettings : MonoBehaviour
	{
		public float CatchHeight = -100f;
		public bool DoesUseHealthBar, AreQuickbeltSlotsEnabled = true;
	}

	public class PlayerBody : MonoBehaviour
	{
		public Transform Head, Neck, Torso, TorsoTransform;
		public GameObject HealthBar;
		public int m_playerIFF;
		public float Health = 1f;
		public float GetPlayerHealth() => Health;
	}

	public class FVRMovementManager : MonoBehaviour
	{
		public enum MovementMode { Teleport, SingleTwoAxis }
		public FVRViveHand[] Hands = new FVRViveHand[2];
		public Transform Head;
		public GameObject LeftHand, RightHand;
		/// The smooth-locomotion velocity that Blast adds to.
		public Vector3 Velocity;

		public void TeleportToPoint(Vector3 point, bool isAbsolute, Vector3 eulers)
		{
			transform.position = point;
			transform.eulerAngles = new Vector3(0f, eulers.y, 0f);
		}

		public bool IsSmoothLoco() => GM.Options.MovementOptions.CurrentMovementMode == MovementMode.SingleTwoAxis;

		public void Blast(Vector3 direction, float magnitude, bool clearVelocity)
		{
			if (clearVelocity) Velocity = Vector3.zero;
			Velocity += direction.normalized * magnitude;
		}
	}

	public class ControllerInput
	{
		public bool TriggerPressed, BYButtonPressed, AXButtonPressed;
		public float TriggerFloat;
		public Vector2 TouchpadAxes;
	}

	public class FVRViveHand : MonoBehaviour
	{
		public ControllerInput Input = new ControllerInput();
		public FVRMovementManager MovementManager;
		public Transform Head;
		public FVRViveHand OtherHand;
		public bool IsThisTheRightHand;
		public bool IsInStreamlinedMode => GM.Options.ControlOptions.CCM == ControlOptions.CoreControlMode.Streamlined;
		public FVRInteractiveObject CurrentInteractable;
	}
}
