// Stand-in for the Fabric audio middleware: no sound device. It keeps which sound events play on
// which object and writes a line for each event posted.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound,
    }

    public static class EventManager
    {
        static List<(string, GameObject)> s_Playing = new List<(string, GameObject)>();

        public static void PostEvent(string i_Event, EventAction i_Action, GameObject i_Object)
        {
            s_Playing.Remove((i_Event, i_Object));
            if (i_Action == EventAction.PlaySound) s_Playing.Add((i_Event, i_Object));
            Console.WriteLine("Fabric: " + i_Action + " " + i_Event + " on " + i_Object.name);
        }

        public static List<string> PlayingOn(GameObject i_Object)
        {
            return s_Playing.Where(p => ReferenceEquals(p.Item2, i_Object)).Select(p => p.Item1).ToList();
        }
    }
}
