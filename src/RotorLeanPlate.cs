/*
 * Aims Lever each frame so its local forward points at Targ. Only the local rotation axes enabled
 * by haveX, haveY and haveZ are kept, and when either limit is nonzero those axes are clamped
 * between Downlimit and Uplimit.
 */
using UnityEngine;

public class RotorLeanPlate : MonoBehaviour
{
	public GameObject Lever;

	public GameObject Targ;

	public bool haveX;

	public bool haveY;

	public bool haveZ;

	/// <summary>
	/// Upper and lower bounds in degrees for each enabled axis; setting both to zero switches
	/// clamping off.
	/// </summary>
	public float Uplimit;

	public float Downlimit;

	private void Update()
	{
		// The lever is aimed first, then held within the limits on each allowed axis, read as
		// signed angles so a small negative tilt stays near 0.
		this.AxisLookAt(this.Lever.transform, Targ.transform.position, Vector3.forward);
		if (Uplimit != 0f || Downlimit != 0)
		{
			if (haveX == true)
			{
				Lever.transform.localEulerAngles = new Vector3(Mathf.Clamp(Mathf.DeltaAngle(0f, Lever.transform.localEulerAngles.x), Downlimit, Uplimit), Lever.transform.localEulerAngles.y, Lever.transform.localEulerAngles.z);
			}
			if (haveY == true)
			{
				Lever.transform.localEulerAngles = new Vector3(Lever.transform.localEulerAngles.x, Mathf.Clamp(Mathf.DeltaAngle(0f, Lever.transform.localEulerAngles.y), Downlimit, Uplimit), Lever.transform.localEulerAngles.z);
			}
			if (haveZ == true)
			{
				Lever.transform.localEulerAngles = new Vector3(Lever.transform.localEulerAngles.x, Lever.transform.localEulerAngles.y, Mathf.Clamp(Mathf.DeltaAngle(0f, Lever.transform.localEulerAngles.z), Downlimit, Uplimit));
			}
		}
	}

	/// <summary>
	/// Applies the shortest rotation that turns directionAxis, taken in tr_self's frame, onto the
	/// direction to lookPos, then zeroes the local Euler components of disabled axes. Each of the
	/// eight flag combinations has its own branch and returns.
	/// </summary>
	private void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
	{
		Quaternion preRotation = tr_self.rotation;
		Vector3 dir = lookPos - tr_self.position;
		Vector3 nowDir = tr_self.rotation * directionAxis;
		// For a target already straight ahead the angle is 0, so the applied rotation is identity
		// whatever this axis is.
		Vector3 axis = Vector3.Cross(nowDir, dir).normalized;
		float angle = Vector3.Angle(nowDir, dir);
		tr_self.rotation = Quaternion.AngleAxis(angle, axis) * preRotation;
		if (haveX == true && haveY == true && haveZ == true)
		{
			tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, tr_self.localEulerAngles.y, tr_self.localEulerAngles.z);
			return;
		}
		if (haveX == false && haveY == false && haveZ == false)
		{
			tr_self.localEulerAngles = new Vector3(0f, 0f, 0f);
			return;
		}
		if (haveX == false && haveY == true && haveZ == true)
		{
			tr_self.localEulerAngles = new Vector3(0f, tr_self.localEulerAngles.y, tr_self.localEulerAngles.z);
			return;
		}
		if (haveX == false && haveY == false && haveZ == true)
		{
			tr_self.localEulerAngles = new Vector3(0f, 0f, tr_self.localEulerAngles.z);
			return;
		}
		// Y only: a pure yaw turn toward the target, with pitch and roll zeroed.
		if (haveX == false && haveY == true && haveZ == false)
		{
			tr_self.localEulerAngles = new Vector3(0f, tr_self.localEulerAngles.y, 0f);
			return;
		}
		// Only the X-only case clamps inside this method. With limits -20..20, a local x of 300
		// reads as -60 and is set to -20, while 350 reads as -10 and is kept.
		if (haveX == true && haveY == false && haveZ == false)
		{
			if (Uplimit != 0f || Downlimit != 0f)
			{
				tr_self.localEulerAngles = new Vector3(Mathf.Clamp(Mathf.DeltaAngle(0f, tr_self.localEulerAngles.x), Downlimit, Uplimit), 0f, 0f);
			}
			if (Uplimit == 0f && Downlimit == 0f)
			{
				tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, 0f, 0f);
			}
			return;
		}
		if (haveX == true && haveY == false && haveZ == true)
		{
			tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, 0f, tr_self.localEulerAngles.z);
			return;
		}
		if (haveX == true && haveY == true && haveZ == false)
		{
			tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, tr_self.localEulerAngles.y, 0f);
			return;
		}
	}
}
