using UnityEngine;
using XInputDotNetPure;

namespace VelvoMex
{
	/// <summary>
	/// One timed rumble of a controller; it fades over its last fadeTime seconds.
	/// </summary>
	public class RumbleEvent
	{
		public PlayerIndex player;
		public float timer;
		public float fadeTime;
		public Vector2 power;

		public RumbleEvent(PlayerIndex player, float time, float fadeTime, Vector2 power)
		{
			this.player = player;
			timer = time;
			this.fadeTime = fadeTime;
			this.power = power;
		}

		public void Update()
		{
			timer -= Time.deltaTime;
		}
	}
}
