// Stand-in for the XInput gamepad library: each pad reports the state set for it and keeps the
// vibration it was given.
using System.Collections.Generic;

namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	/// <summary>Released comes first, so an idle pad reports every button released.</summary>
	public enum ButtonState { Released, Pressed }

	public struct GamePadButtons
	{
		public ButtonState A, LeftShoulder, RightShoulder;
	}

	public struct GamePadThumbSticks
	{
		public struct StickValue
		{
			public float X, Y;
		}

		public StickValue Left, Right;
	}

	public struct GamePadState
	{
		public GamePadButtons Buttons;
		public GamePadThumbSticks ThumbSticks;
	}

	public static class GamePad
	{
		private static readonly Dictionary<PlayerIndex, GamePadState> states = new Dictionary<PlayerIndex, GamePadState>();
		public static readonly Dictionary<PlayerIndex, float[]> vibration = new Dictionary<PlayerIndex, float[]>();

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			GamePadState state;
			states.TryGetValue(playerIndex, out state);
			return state;
		}

		/// <summary>Sets what the pad reports from now on: what the player holds.</summary>
		public static void Hold(PlayerIndex playerIndex, GamePadState state)
		{
			states[playerIndex] = state;
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			vibration[playerIndex] = new[] { leftMotor, rightMotor };
		}

		internal static void Reset()
		{
			states.Clear();
			vibration.Clear();
		}
	}
}
