/*
 * Empty subclass of GPivot that inherits all of its behaviour unchanged.
 */
using UnityEngine;

public class GSurfacePivot : GPivot
{}
