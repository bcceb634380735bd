using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// An image effect drawn through a material made from its shader on first use.
	/// </summary>
	public class ImageEffectBase : MonoBehaviour {
		public Shader shader;
		private Material _material;

		protected Material material {
			get {
				if (_material == null) {
					_material = new Material (shader);
					_material.hideFlags = HideFlags.DontSave;
				}
				return _material;
			}
		}
	}
}
