/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class TBSignal : MonoBehaviour
{

	private void Start()
	{
	}

	private void Update()
	{
	}
}
