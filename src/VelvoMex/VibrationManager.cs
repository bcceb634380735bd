using UnityEngine;
using XInputDotNetPure;
using System.Collections.Generic;

namespace VelvoMex
{
    /// <summary>
    /// Global queue of timed rumble events, merged for each controller.
    /// </summary>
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

        /// <summary>
        /// Must be called every frame; the rumbles only advance and fade from here.
        /// </summary>
        public static void Update()
        {
            if (rumbleEvents.Count > 0)
            {
                var newValue = new Vector2(0, 0);
                for (int i = 0; i < rumbleEvents.Count; ++i)
                {
                    rumbleEvents[i].Update();
                    if (rumbleEvents[i].timer > 0)
                    {
                        // Strength fades linearly in the final fade time; at half of it left,
                        // power is halved.
                        float multiplier = Mathf.Clamp(
                            rumbleEvents[i].timer / rumbleEvents[i].fadeTime,
                            0,
                            1);
                        // The strongest value is kept, but it carries over between events for
                        // different players.
                        newValue = new Vector2(
                            Mathf.Max(rumbleEvents[i].power.x * multiplier, newValue.x),
                            Mathf.Max(rumbleEvents[i].power.y * multiplier, newValue.y));

                        GamePad.SetVibration(rumbleEvents[i].player,
                            newValue.x,
                            newValue.y);
                    }
                    else
                    {
                        // Removing inside the forward loop moves the next event into this index,
                        // so that event is skipped until the next frame.
                        rumbleEvents.Remove(rumbleEvents[i]);
                    }
                }
            }
        }
    }
}
