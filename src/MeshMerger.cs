/*
 * At start, this merges the given MeshFilters into one mesh drawn by a SkinnedMeshRenderer added
 * to this object. If none are given, it uses all MeshFilters at or below it. Each source's
 * transform becomes a bone, so each part keeps following its own transform. A first pass counts
 * the array sizes, and a second pass copies the data and hides the source renderers. One material
 * is used for everything: the assigned one, or else the first source's.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {

public MeshFilter[] meshFilters;
public Material material;
	// Use this for initialization
	void Start ()
	{
// An empty array set in the Inspector triggers the gathering step, which includes a filter on this
// object itself.
if (meshFilters.Length == 0)
{
	Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
	meshFilters = new MeshFilter[filters.Length];
 
	int ix = 0;
	foreach (Component filter in filters)
	{
		meshFilters[ix++] = (MeshFilter)filter;
	}
}
		int numVertices = 0;
		int numNormals = 0;
		int numTriangles = 0;
		int numUVs = 0;
		foreach(MeshFilter meshFilter in meshFilters)
		{
			numVertices += meshFilter.mesh.vertices.Length;
			numNormals += meshFilter.mesh.normals.Length;
			numTriangles += meshFilter.mesh.triangles.Length;
			numUVs += meshFilter.mesh.uv.Length;
			
			if(material == null)                 
				material = meshFilter.gameObject.renderer.material;
			
		}
		
		Vector3[] vertices = new Vector3[numVertices];
		Vector3[] normals = new Vector3[numNormals];
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[numVertices];
		int[] triangles = new int[numTriangles];
		Vector2[] uvs = new Vector2[numUVs];
		int ix0 = 0;
		int ix1 = 0;
		int ix2 = 0;
		int ix3 = 0;	
		int meshIx = 0;
		foreach(MeshFilter meshFilter in meshFilters)
		{
			foreach(int triangle in meshFilter.mesh.triangles)
				triangles[ix2++] = triangle + ix0;
			
			bones[meshIx] = meshFilter.transform;
			// With identity bind poses, each vertex is placed by its bone's world matrix directly.
			// That reproduces where the source mesh was drawn.
			bindPoses[meshIx] = Matrix4x4.identity;
			
			foreach(Vector3 vertex in meshFilter.mesh.vertices)
			{
				// Each vertex is weighted fully to the bone of its own source mesh.
				boneWeights[ix0  ].weight0 = 1;
				boneWeights[ix0  ].boneIndex0 = meshIx;
				vertices[ix0++] = vertex;
			}
			
			foreach(Vector3 normal in meshFilter.mesh.normals)
				normals[ix1++] = normal;
			
			foreach(Vector2 uv in meshFilter.mesh.uv)
				uvs[ix3++] = uv;
	
			
			meshIx++;
			
			MeshRenderer meshRenderer = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if(meshRenderer)
				meshRenderer.enabled = false;
		}
		
		Mesh skinnedMesh = new Mesh();
		skinnedMesh.name = gameObject.name;
		skinnedMesh.vertices = vertices;
		skinnedMesh.normals = normals;
		skinnedMesh.boneWeights = boneWeights;
		skinnedMesh.uv = uvs;
		skinnedMesh.triangles = triangles;
		skinnedMesh.bindposes = bindPoses;
		
		SkinnedMeshRenderer skinnedMeshRenderer = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		skinnedMeshRenderer.sharedMesh = skinnedMesh;
		skinnedMeshRenderer.bones = bones;
		
		renderer.material = material; 
	}

}
