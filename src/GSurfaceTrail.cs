/*
 * Empty subclass of GTrail that inherits all of its behaviour unchanged.
 */
using UnityEngine;

public class GSurfaceTrail : GTrail
{}
