/*
 * Empty subclass of GDrive that inherits all of its behaviour unchanged.
 */
using UnityEngine;

public class GSurfaceDrive : GDrive
{}
