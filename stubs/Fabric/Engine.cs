// Stand-in for Fabric's engine sound (Fabric.SoundPack.Engine): nothing is heard; it keeps the
// latest value per event name and parameter for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.SoundPack
{
    public static class Engine
    {
        public static readonly Dictionary<string, float> latest = new Dictionary<string, float>();

        public static void Start(string eventName, GameObject parent) { latest[eventName + ".start"] = 1f; }
        public static void SetVolume(string eventName, float volume, GameObject parent) { latest[eventName + ".volume"] = volume; }
        public static void SetRPM(string eventName, float rpm, GameObject parent) { latest[eventName + ".rpm"] = rpm; }
        public static void SetLoad(string eventName, float load, GameObject parent) { latest[eventName + ".load"] = load; }
    }
}
