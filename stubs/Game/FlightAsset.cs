// Stand-in for the flight asset whose classes the GSurface*, GSWheelAux and GSCamera files extend,
// with only the members the project reads and writes.
using UnityEngine;

public class GAircraft : MonoBehaviour
{
	public GameObject ThrottleLever, StickLeverX, StickLeverY;
}

public class GLandingGear : MonoBehaviour
{
	public float brakeResidualForce;
	public Transform visibleWheelSuspension;
}

public class GCenter : MonoBehaviour { }
public class GDrive : MonoBehaviour { }
public class GPivot : MonoBehaviour { }
public class GTrail : MonoBehaviour { }
public class GWindBasic : MonoBehaviour { }
public class GSCameraAux : MonoBehaviour { }
