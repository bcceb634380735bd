/*
 * A ScriptableObject asset holding one wave's settings: its name, time scale, sliding and lava
 * flags, announcement clip, and gravity for players and for dynamic objects.
 */
using UnityEngine;

namespace VelvoMex
{
    [CreateAssetMenu(menuName = "Wave/Base")]
    public class WaveBase : ScriptableObject
    {
        public string waveName;

        [Header("Global")]
        public float timeScale = 1f;
        public bool areObjectsSliding;
        public bool isLava;
        public AudioClip announcement;

        [Header("Player")]
        public float playerGravity = 1f;

        [Header ("Dynamic Objects")]
        public float dynamicObjectsGravity = 1f;
    }
}
