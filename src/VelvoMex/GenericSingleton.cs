using UnityEngine;

namespace VelvoMex
{
	/// <summary>
	/// The one T in the scene, found on first use, so the order of Awake does not matter.
	/// </summary>
	public class GenericSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
				}
				return _instance;
			}
		}
	}
}
