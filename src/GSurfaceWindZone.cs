/*
 * Empty subclass of GWindBasic that inherits all of its behaviour unchanged.
 */
using UnityEngine;

public class GSurfaceWindZone : GWindBasic
{}
