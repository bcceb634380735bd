/*
 * Caches this GameObject's AudioSource during Awake for subclasses; overrides of Awake must call
 * base.Awake or the field stays null.
 */
using UnityEngine;

public class NAudioSource : MonoBehaviour {
    protected AudioSource _audioSource;

    protected virtual void Awake() {
        _audioSource = GetComponent<AudioSource>();
    }
}
