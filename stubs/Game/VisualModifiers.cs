// Stand-in for the utility library's visual-modifiers namespace: ManipulateObject, a component
// that turns an object with a control, here only switched on and off by the project.
using UnityEngine;

namespace H3VRUtils.MonoScripts.VisualModifiers
{
	public class ManipulateObject : MonoBehaviour { }
}
