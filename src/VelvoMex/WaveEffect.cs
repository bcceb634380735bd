/*
 * A coroutine that moves the object from the first transform's position to the second over about
 * one second.
 */
using UnityEngine;
using System.Collections;

namespace VelvoMex
{
    public class WaveEffect : MonoBehaviour
    {
        [SerializeField]
        private Transform _vec1;
        [SerializeField]
        private Transform _vec2;

        public IEnumerator StartWave()
        {
            var time = 0f;
            while (time < 1)
            {
                time += Time.deltaTime;

                // Lerp clamps time to 1, so the final frame lands exactly on the second point even
                // when time overshoots; both positions are read again each frame.
                transform.position = Vector3.Lerp(_vec1.position, _vec2.position, time);
                yield return null;
            }
        }
    }
}
