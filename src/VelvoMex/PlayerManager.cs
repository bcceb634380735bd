/*
 * A singleton that applies a wave type to its serialized players: no-gravity waves set each
 * player's gravity to zero, normal waves set it to one, and frozen waves leave it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

namespace VelvoMex
{
	public enum WaveType
	{
		Normal,
		NoGravity,
		Frozen
	}

	public class PlayerManager : GenericSingleton<PlayerManager>
	{
		[SerializeField] private List<PlayerController> _players;

		public void NewWave(WaveType waveType = WaveType.Normal)
		{
			switch (waveType)
			{
				case WaveType.NoGravity:
					for (int i = 0; i < _players.Count; i++)
					{
						_players[i].SetGravity(0f);
					}
					break;
				case WaveType.Frozen:
					break;
				case WaveType.Normal:
					for (int i = 0; i < _players.Count; i++)
					{
						_players[i].SetGravity(1f);
					}
					break;
			}
		}
    }
}
