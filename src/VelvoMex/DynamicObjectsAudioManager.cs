/*
 * Singleton holding the inspector-assigned hit clips that PickupableObjectAudio reads through
 * instance when an unowned object collides.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelvoMex {
	public class DynamicObjectsAudioManager : GenericSingleton<DynamicObjectsAudioManager> {
		[SerializeField]
		private List<AudioClip> _dynamicObjectsHit;

		public List<AudioClip> dynamicObjectsHit {
			get { return _dynamicObjectsHit; }
		}
	}
}
