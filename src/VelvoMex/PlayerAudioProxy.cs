/*
 * Gives one component that forwards player sound requests to the footstep, gun and voice audio
 * components assigned in the inspector. Each method makes one call with no added logic.
 */
using UnityEngine;

namespace VelvoMex {
	public class PlayerAudioProxy : MonoBehaviour {
		[SerializeField]
		private PlayerFeetstepAudio _feetstepAudio;
		[SerializeField]
		private PlayerGunAudio _gunAudio;
		[SerializeField]
		private PlayerVoiceAudio _voiceAudio;

		public void PlayJump() {
			_feetstepAudio.PlayJump();
		}

		/// <summary>
		/// Run sounds come from the footstep clip list.
		/// </summary>
		public void PlayRun() {
			_feetstepAudio.PlayFeetsteps();
		}

		public void PlayLand() {
			_feetstepAudio.PlayLand();
		}

		public void PlayGunPull() {
			_gunAudio.PlayPull();
		}

		public void PlayGunPush() {
			_gunAudio.PlayPush();
		}

		public void PlayGunMissing() {
			_gunAudio.PlayMissing();
		}

		public void PlayVoiceDeath() {
			_voiceAudio.PlayDeath();
		}

	}
}
