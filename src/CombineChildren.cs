/*
 * At start, merges the meshes of every child that has a mesh filter into one new child per
 * material. It converts each child mesh into this object's local space and hides the original
 * renderers, so only the merged objects draw.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	
	void Start () {
		// Converting each child's local-to-world matrix with this object's world-to-local matrix
		// places the merged vertices relative to this object.
		var myTransform = transform.worldToLocalMatrix;
		var combinersPersMat = new Dictionary<Material, List<CombineInstance>>();
		
		var meshRenderers = GetComponentsInChildren<MeshRenderer>();
		// Keys are gathered from every shared material of every child renderer; a material that is
		// never a renderer's first material keeps an empty list.
		foreach (var meshRenderer in meshRenderers) {
			foreach (var material in meshRenderer.sharedMaterials) {
				if (material != null && !combinersPersMat.ContainsKey(material))
					combinersPersMat.Add(material, new List<CombineInstance>());
			}
		}
		
		var meshFilters = GetComponentsInChildren<MeshFilter>();
		foreach (var meshFilter in meshFilters) {
			if (meshFilter.sharedMesh == null)
				continue;
			
			var ci = new CombineInstance();
			ci.mesh = meshFilter.sharedMesh;
			ci.transform = myTransform * meshFilter.transform.localToWorldMatrix;
			
			// Only the renderer's first shared material picks the group, so the mesh goes into
			// that material's list.
			combinersPersMat[meshFilter.GetComponent<Renderer>().sharedMaterial].Add(ci);
			meshFilter.GetComponent<Renderer>().enabled = false;
		}
		
		// The new objects are created after the child search, so they are not merged again, and
		// their identity local transform keeps the converted vertices in place.
		foreach (var material in combinersPersMat.Keys) {
			// Get a game object to attach the mesh to
			var go = new GameObject("Combined mesh");
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = Vector3.zero;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			
			go.GetComponent<MeshFilter>().mesh.CombineMeshes(combinersPersMat[material].ToArray(), true, true);
			go.GetComponent<Renderer>().material = material;
		}
	}
}
