/*
 * Empty subclass of GLandingGear. RequireComponent makes Unity add a WheelCollider with it.
 */
using UnityEngine;

[RequireComponent(typeof(WheelCollider))]
public class GSWheelAux : GLandingGear
{}
