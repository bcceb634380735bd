/*
 * Applies a twirl distortion by passing its material, the source and destination textures and its
 * angle, center and radius to ImageEffects.RenderDistortion.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{	
	[ExecuteInEditMode]
	[AddComponentMenu("Image Effects/Displacement/Twirl")]
	public class Twirl : ImageEffectBase {
		public Vector2 radius = new Vector2(0.3f, 0.3f);
		/// <summary>
		/// Range limits only the inspector slider; code may still set any angle.
		/// </summary>
		[Range(0.0f, 360.0f)]
		public float angle = 50;
		public Vector2 center = new Vector2(0.5f, 0.5f);

		// Called by the camera to apply the image effect
		void OnRenderImage (RenderTexture source, RenderTexture destination) {			
			ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
		}
	}
}
