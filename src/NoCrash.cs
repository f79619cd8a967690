/*
 * An empty MonoBehaviour with no fields and empty Start and Update, so attaching it changes
 * nothing through this code.
 */
using System;
using UnityEngine;
using FistVR;
using BepInEx.Configuration;
using BepInEx;
using Valve.Newtonsoft.Json;
using OtherLoader;
using Sodalite.Api;
using Random = System.Random;
using Object = System.Object;
using ModularSoundFrammework;
using UnityEngine.UI;
using MonoMod;

public class NoCrash : MonoBehaviour
{
    private void Start()
    {
    }
    private void Update()
    {
    }
}
