/*
 * Lifts this object by coefHeight times the viewer's height above the object's starting y, and
 * never lowers it below that start.
 */
using UnityEngine;
public class GSAreaHeight : MonoBehaviour
{
	float baseHeight = 0f;
	Vector3 position = Vector3.zero;
	public float coefHeight = 0.01f;
	public GameObject viewer = null;
	void Start()
	{
		baseHeight = gameObject.transform.position.y;
	}
	void Update()
	{
		if(viewer != null)
		{
			position = gameObject.transform.position;
			if(viewer.transform.position.y > baseHeight)
			{
				// For example, a base of 0, a viewer at 100 and a coef of 0.01 give a y of 1.
				position.y = baseHeight + (viewer.transform.position.y - baseHeight) * coefHeight;
			}
			else
			{
				position.y = baseHeight;
			}
			gameObject.transform.position = position;
		}
	}
}
