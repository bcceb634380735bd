/*
 * Plays a random death clip as a one-shot on the inherited _audioSource, with pitch randomised
 * between 0.75 and 1.25.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelvoMex {
	public class PlayerVoiceAudio : NAudioSource {
		[SerializeField]
		private List<AudioClip> _deathClips;

		public void PlayDeath() {
			_audioSource.pitch = Random.Range(0.75f, 1.25f);
			_audioSource.PlayOneShot (_deathClips[Random.Range(0, _deathClips.Count)]);
		}
	}
}
