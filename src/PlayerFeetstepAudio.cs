/*
 * Plays a footstep, jump or landing sound chosen at random from its inspector list as a one-shot
 * on the inherited _audioSource. Each call first sets a random pitch between 0.75 and 1.25.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFeetstepAudio : NAudioSource {
	[SerializeField]
	private List<AudioClip> _feetstepClips;
	[SerializeField]
	private List<AudioClip> _jumpClips;
	[SerializeField]
	private List<AudioClip> _landClips;

	public void PlayFeetsteps(){
		// Pitch is set on the shared source, so it also changes any clip the source plays later.
		_audioSource.pitch = Random.Range(0.75f, 1.25f);
		_audioSource.PlayOneShot(_feetstepClips[Random.Range(0, _feetstepClips.Count)]);
	}

	public void PlayJump(){
		_audioSource.pitch = Random.Range(0.75f, 1.25f);
		_audioSource.PlayOneShot(_jumpClips[Random.Range(0, _jumpClips.Count)]);
	}

	public void PlayLand(){
		_audioSource.pitch = Random.Range(0.75f, 1.25f);
		_audioSource.PlayOneShot(_landClips[Random.Range(0, _landClips.Count)]);
	}
}
