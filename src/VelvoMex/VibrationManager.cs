/*
 * Keeps a static list of rumble events; each Update advances them and pushes a vibration level to
 * each event's controller. Events are added with AddRumble and are dropped when their timer runs
 * out or on Clear. The class is not a component, so its Update runs only when other code calls it.
 */
using UnityEngine;
using XInputDotNetPure;
using System.Collections.Generic;

namespace VelvoMex
{
    public class VibrationManager
    {
        static List<RumbleEvent> rumbleEvents = new List<RumbleEvent>();

        public static void AddRumble(RumbleEvent rumble)
        {
            rumbleEvents.Add(rumble);
        }

        public static void Clear()
        {
            rumbleEvents.Clear();
        }

        public static void Update()
        {
            // Each controller gets the strongest of its own events; walking backwards, removing
            // an ended event skips none.
            var merged = new Dictionary<PlayerIndex, Vector2>();
            for (int i = rumbleEvents.Count - 1; i >= 0; --i)
            {
                Vector2 newValue;
                merged.TryGetValue(rumbleEvents[i].player, out newValue);
                rumbleEvents[i].Update();
                if (rumbleEvents[i].timer > 0)
                {
                    // Strength fades linearly over the last fadeTime of the timer: e.g. timer 0.25
                    // with fadeTime 0.5 gives half of power, and any timer at or above fadeTime
                    // gives full power.
                    float multiplier = Mathf.Clamp(
                        rumbleEvents[i].timer / rumbleEvents[i].fadeTime,
                        0,
                        1);
                    newValue = new Vector2(
                        Mathf.Max(rumbleEvents[i].power.x * multiplier, newValue.x),
                        Mathf.Max(rumbleEvents[i].power.y * multiplier, newValue.y));
                }
                merged[rumbleEvents[i].player] = newValue;
                // Vibration is written on every pass. An ended event still writes the value merged
                // so far, which is zero if no other event for that controller came first, so a pad
                // stops once its last event ends.
                GamePad.SetVibration(rumbleEvents[i].player,
                    newValue.x,
                    newValue.y);
                if (rumbleEvents[i].timer <= 0)
                {
                    rumbleEvents.Remove(rumbleEvents[i]);
                }
            }
        }
    }
}
