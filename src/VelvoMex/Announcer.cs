/*
 * A singleton component that only holds a serialized Spine skeleton animation reference.
 */
using UnityEngine;
using Spine.Unity;

namespace VelvoMex
{
    public class Announcer : GenericSingleton<Announcer>
    {
        [SerializeField]
        SkeletonAnimation _skeletonAnimation;
    }
}
