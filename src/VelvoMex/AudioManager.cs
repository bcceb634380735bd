/*
 * Declares a singleton, through GenericSingleton<AudioManager>, that has no members of its own.
 */
using UnityEngine;

namespace VelvoMex {
	public class AudioManager : GenericSingleton<AudioManager> {

	}
}
