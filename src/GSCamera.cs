/*
 * Empty subclass of GSCameraAux that inherits all of its behaviour unchanged.
 */
using UnityEngine;

public class GSCamera : GSCameraAux
{}
