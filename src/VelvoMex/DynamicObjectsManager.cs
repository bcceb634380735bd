using UnityEngine;

namespace VelvoMex
{
	public class DynamicObjectsManager : GenericSingleton<DynamicObjectsManager>
	{
		[SerializeField]
		private PhysicsMaterial2D _slidingMaterial;

		/// <summary>
		/// Given to pickupables on sliding waves.
		/// </summary>
		public PhysicsMaterial2D slidingMaterial
		{
			get { return _slidingMaterial; }
		}
	}
}
