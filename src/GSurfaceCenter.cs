/*
 * Empty subclass of GCenter that inherits all of its behaviour unchanged.
 */
using UnityEngine;

public class GSurfaceCenter : GCenter
{}
