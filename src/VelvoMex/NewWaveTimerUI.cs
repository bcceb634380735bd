/*
 * Each frame, sets a UI slider on the same object to the game manager's elapsed time toward the
 * next wave.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelvoMex
{
	public class NewWaveTimerUI : MonoBehaviour
	{
		private Slider _slider;
		private GameManager_v2 _gameManager;

		private void Awake()
		{
			_slider = GetComponent<Slider>();
		}

		private void Start()
		{
			_gameManager = GameManager_v2.instance;
		}

		public void Update()
		{
			_slider.value = _gameManager.nextWaveElapsedTime;
		}
	}
}
