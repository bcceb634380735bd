/*
 * Builds and caches meshes of degenerate triangles, one per texel of a totalWidth by totalHeight
 * grid. GetMeshes splits the total across as many meshes as the per-mesh limit needs and reuses
 * the cached set while the triangle count is unchanged. The static currentTris and meshes fields
 * hold that cache between calls.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	class Triangles {
		/// <summary>
		/// Cache key is only width times height, so 128x512 and 256x256 share the same meshes.
		/// </summary>
		static int currentTris = 0;
		static Mesh[] meshes = null;
		
		public Triangles () {
		}
	
		/// <summary>
		/// Returns false if any cached mesh was destroyed, forcing GetMeshes to rebuild.
		/// </summary>
		static bool HasMeshes () {
			if (meshes == null)
				return false;
			for (int i = 0; i < meshes.Length; ++i) {
				if (null == meshes[i])
					return false;
			}
			return true;
		}
	
		static void Cleanup () {
			if (meshes == null)
				return;
			for (int i = 0; i < meshes.Length; ++i) {
				if (null != meshes[i]) {
					Object.DestroyImmediate (meshes[i]);
					meshes[i] = null;				
				}
			}
			meshes = null;
		}
		
		static Mesh[] GetMeshes (int totalWidth, int totalHeight) {
			if (HasMeshes () && currentTris == totalWidth * totalHeight) {
				return meshes;
			}
			// Three vertices per triangle, so 21845 triangles is 65535 vertices, the 16-bit index
			// limit.
			int maxTrisPerMesh = 21666; // 21845 is max
			int totalTris = totalWidth * totalHeight;
			currentTris = totalTris;
			Cleanup ();
			// allocate meshes
			int meshCount = Mathf.CeilToInt (1.0f * totalTris / (1.0f * maxTrisPerMesh));
			meshes = new Mesh[meshCount];
			int tris = 0;
			int i = 0;
			
			for (tris = 0; tris < totalTris; tris+=maxTrisPerMesh) {
				int meshSize = Mathf.FloorToInt (Mathf.Clamp (totalTris - tris, 0, maxTrisPerMesh));
				meshes[i] = GetMesh (meshSize, tris, totalWidth, totalHeight);
				i++;
			}
			return meshes;
		}
		
		static Mesh GetMesh (int triCount, int triOffset, int totalWidth, int totalHeight) {
			var mesh = new Mesh ();			
			mesh.hideFlags = HideFlags.DontSave;
			var verts = new Vector3[triCount * 3];
			var uvs = new Vector2[triCount * 3];
			var uvs2 = new Vector2[triCount * 3];
			int[] tris = new int[triCount * 3];
			
			for (int i = 0; i < triCount; ++i) {
				// triangle layout in uv/vertex space
				// x-x
				//  \|
				//   x
				int i3 = i * 3;
				int id = triOffset + i;
				// id is the texel index in row order; x is its column over width and y its row
				// over height, both in 0..1.
				float x = Mathf.Floor (id % totalWidth) / totalWidth; // special rounding for x to not run into precision issues (when using 256x256 or similiar texture res)
				float y = Mathf.Floor (id / totalWidth) / totalHeight;
				// Maps 0..1 grid coordinates to -1..1 clip space; all three vertices share this
				// point.
				Vector3 pos = new Vector3(x*2.0f-1.0f, y*2.0f-1.0f, 1.0f);
		          // move them there directly
				verts[i3+0] = pos;
				verts[i3+1] = pos;
				verts[i3+2] = pos;
				// original uvs
				uvs[i3+0] = new Vector2(0.0f, 0.0f);
				uvs[i3+1] = new Vector2(1.0f, 0.0f);
				uvs[i3+2] = new Vector2(0.0f, 1.0f);
				
				// in our texture, what's the target location
				uvs2[i3+0] = new Vector2(x, y);
				uvs2[i3+1] = new Vector2(x, y);
				uvs2[i3+2] = new Vector2(x, y);
				
				// Each triangle owns its own three vertices; none are shared between triangles.
				tris[i3] = i3;
				tris[i3+1] = i3+1;
				tris[i3+2] = i3+2;
			}
			
			mesh.vertices = verts;
			mesh.triangles = tris;
			mesh.uv = uvs;
			mesh.uv2 = uvs2;
			
			return mesh;
		}
	}
}
