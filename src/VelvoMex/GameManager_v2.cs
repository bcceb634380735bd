using UnityEngine;

namespace VelvoMex
{
	/// <summary>
	/// Counts each wave's time and starts the next wave at its end; steps the rumbles every frame.
	/// </summary>
	public class GameManager_v2 : GenericSingleton<GameManager_v2>
	{
		public float waveTime = 10f;
		public bool gameIsOn;
		public float nextWaveElapsedTime;

		[SerializeField]
		private WaveEffect _waveEffect;
		[SerializeField]
		private Lava _lava;

		private void Start()
		{
			gameIsOn = true;
		}

		private void Update()
		{
			VibrationManager.Update();

			if (gameIsOn)
			{
				nextWaveElapsedTime += Time.deltaTime;
				if (nextWaveElapsedTime >= waveTime)
				{
					nextWaveElapsedTime = 0f;
					WaveMods.instance.NextWave();
					StartCoroutine(_waveEffect.StartWave());
					if (WaveMods.instance.CurrentWave.isLava)
					{
						StartCoroutine(_lava.SetLava());
					}
				}
			}
		}
	}
}
