using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace VelvoMex
{
	/// <summary>
	/// Holds the waves in order; listeners of onWaveChange read CurrentWave when a new wave starts.
	/// </summary>
	public class WaveMods : GenericSingleton<WaveMods>
	{
		public static UnityEvent onWaveChange = new UnityEvent();

		[SerializeField]
		private List<WaveBase> _waves;
		private int _currentWave;

		/// <summary>
		/// The first wave until the first change.
		/// </summary>
		public WaveBase CurrentWave
		{
			get { return _waves[_currentWave]; }
		}

		/// <summary>
		/// Moves to the next wave, back to the first after the last, applies its time scale,
		/// announces it and tells the listeners.
		/// </summary>
		public void NextWave()
		{
			_currentWave = (_currentWave + 1) % _waves.Count;
			Time.timeScale = CurrentWave.timeScale;
			GetComponent<AudioSource>().PlayOneShot(CurrentWave.announcement);
			onWaveChange.Invoke();
		}
	}
}
