/*
 * Empty subclass of GAircraft. RequireComponent makes Unity add a Rigidbody with it.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class GSurfaceManager : GAircraft
{}
