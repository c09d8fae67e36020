/*
 * At start, this object groups the mesh of every enabled renderer at or below it by material and
 * hides those renderers. It then merges each group with MeshCombineUtility. With a single
 * material, the merged mesh goes onto this object's own filter and renderer. With several
 * materials, each merged mesh goes onto a new child object.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu ("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	
	public bool generateTriangleStrips = true;
	void Start () {
		
		
		// GetComponentsInChildren also returns a MeshFilter on this object itself, so that
		// filter's mesh is merged too.
		Component[] filters  = GetComponentsInChildren (typeof(MeshFilter));
		Matrix4x4 myTransform  = transform.worldToLocalMatrix;
		Hashtable materialToMesh  = new Hashtable();

		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter  = (MeshFilter)filters[i];
						Renderer curRenderer = filters[i].renderer;
						MeshCombineUtility.MeshInstance instance  = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
						if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
								// The world-to-local matrix times the child's local-to-world
								// matrix moves child vertices into this object's space. The merged
								// mesh, drawn with this object's transform, therefore lands where
								// the children were.
								instance.transform = myTransform * filter.transform.localToWorldMatrix;
								Material[] materials = curRenderer.sharedMaterials;
								for (int m=0; m<materials.Length; m++) {
										// Extra materials map to the last submesh. For example,
										// with 3 materials and 2 submeshes the indices are 0, 1,
										// 1.
										instance.subMeshIndex = System.Math.Min (m, instance.mesh.subMeshCount - 1);

										// The Hashtable indexer returns null for an unseen
										// material, which starts a new list.
										ArrayList objects = (ArrayList)materialToMesh [materials [m]];
										if (objects != null) {
												objects.Add (instance);	
										} else {
												objects = new ArrayList ();
												objects.Add (instance);
												materialToMesh.Add (materials [m], objects);
										}				
								}

								curRenderer.enabled = false;
						}
		}
		
		foreach (DictionaryEntry de  in materialToMesh) {
			ArrayList elements  = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances  = (MeshCombineUtility.MeshInstance[])elements.ToArray (typeof(MeshCombineUtility.MeshInstance));
			
			if (materialToMesh.Count == 1) {
				if (GetComponent(typeof(MeshFilter)) == null)
						gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
				
				MeshFilter filter  = (MeshFilter)GetComponent (typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
// Re-enabling is needed because, if this object had its own mesh, its renderer was disabled in the
// loop above.
renderer.enabled = true;			}
			else {
				// A renderer here gets one material, so each material group needs its own child
				// object.
				GameObject go = new GameObject ("Combined mesh");			
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent (typeof(MeshFilter));
				go.AddComponent ("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter  = (MeshFilter)go.GetComponent (typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
			}
		}		
	}
}
