/*
 * Plays a collision sound when the Pickupable on this object has no owner and its rigidbody moves
 * faster than 3. It picks a random clip from the DynamicObjectsAudioManager singleton with a
 * random pitch.
 */
using UnityEngine;

namespace VelvoMex {
	public class PickupableObjectAudio : MonoBehaviour {
		private AudioSource _audioSource;
		private Pickupable _pickupable;
		private float _baseVol = 0.2f;

		private void Awake(){
			_audioSource = GetComponent<AudioSource>();
			_pickupable = GetComponent<Pickupable>();

			_audioSource.volume = _baseVol;
		}

		private void OnCollisionEnter2D(Collision2D other){
			if(!_pickupable.owner){
				if(_pickupable.rigidbody.velocity.magnitude > 3f){
					var availableClips = DynamicObjectsAudioManager.instance.dynamicObjectsHit;
					_audioSource.pitch = Random.Range(0.75f, 1.25f); 
					// Speed must exceed 3 to reach here, so the ratio is above 1 and clamps to 1;
					// at speed 6, 6/3 = 2 clamps to 1 and volume is 0.2.
					_audioSource.volume = _baseVol * Mathf.Clamp01(_pickupable.rigidbody.velocity.magnitude / 3f);
					_audioSource.PlayOneShot(availableClips[Random.Range(0, availableClips.Count)]);
				}
			}
		}
	}
}
