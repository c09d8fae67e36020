/*
 * This works like the MeshFilter merger, but its sources are SkinnedMeshRenderers, read through
 * their sharedMesh. Each source gets a block of three bone slots, holding its first three bones,
 * and every bind pose is identity. Vertex positions are copied as stored in each source mesh, and
 * the source renderers are disabled. The result is one SkinnedMeshRenderer on this object, using
 * the assigned material or else the first source's.
 */
using UnityEngine;

public class MeshMergerV2 : MonoBehaviour {

public SkinnedMeshRenderer[] meshFilters;
public Material material;
	// Use this for initialization
	public   void Start ()
	{
if (meshFilters.Length == 0)
{
	Component[] filters = GetComponentsInChildren(typeof(SkinnedMeshRenderer));
	meshFilters = new SkinnedMeshRenderer[filters.Length];
 
	int ix = 0;
	foreach (Component filter in filters)
	{
		meshFilters[ix++] = (SkinnedMeshRenderer)filter;
	}
}
		int numVertices = 0;
		int numNormals = 0;
		int numTriangles = 0;
		int numUVs = 0;
		foreach(SkinnedMeshRenderer meshFilter in meshFilters)
		{
			numVertices += meshFilter.sharedMesh.vertices.Length;
			numNormals += meshFilter.sharedMesh.normals.Length;
			numTriangles += meshFilter.sharedMesh.triangles.Length;
			numUVs += meshFilter.sharedMesh.uv.Length;
			
			if(material == null)                 
				material = meshFilter.gameObject.renderer.material;
			
		}
		
		Vector3[] vertices = new Vector3[numVertices];
		Vector3[] normals = new Vector3[numNormals];
		// Three slots are reserved per source, so index meshIx*3 starts each source's block.
		Transform[] bones = new Transform[meshFilters.Length*3];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length*3];
		BoneWeight[] boneWeights = new BoneWeight[numVertices];
		int[] triangles = new int[numTriangles];
		Vector2[] uvs = new Vector2[numUVs];
		int ix0 = 0;
		int ix1 = 0;
		int ix2 = 0;
		int ix3 = 0;	
		int meshIx = 0;
		foreach(SkinnedMeshRenderer meshFilter in meshFilters)
		{
			foreach(int triangle in meshFilter.sharedMesh.triangles)
				triangles[ix2++] = triangle + ix0;
			
			// The loop after meshIx++ writes the source's first bone into this same slot. That
			// bone, not the renderer's transform, ends up here.
			bones[meshIx*3] = meshFilter.transform;
			bindPoses[meshIx*3] = Matrix4x4.identity;
			
			foreach(Vector3 vertex in meshFilter.sharedMesh.vertices)
			{
				boneWeights[ix0  ].weight0 = 1;
				// Every vertex is bound fully to the first of its source's three bone slots.
				boneWeights[ix0  ].boneIndex0 = meshIx*3;
				vertices[ix0++] = vertex;
			}
			
			foreach(Vector3 normal in meshFilter.sharedMesh.normals)
				normals[ix1++] = normal;
			
			foreach(Vector2 uv in meshFilter.sharedMesh.uv)
				uvs[ix3++] = uv;
	
			
			
			meshIx++;

			// Each source must have at least three bones. They go into the source's own three
			// slots; for the second renderer (meshIx=2) that is slots 3, 4 and 5.
			for(int i = 0 ; i < 3 ; i++)
			{
				bones[((meshIx-1)*3+i)] = meshFilter.bones[i];
				bindPoses[((meshIx-1)*3+i)] = Matrix4x4.identity;
			}
			if(meshFilter)
				meshFilter.enabled = false;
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
