using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one mesh out of several for CombineChildren. Each instance's vertices are moved and its
/// normals turned by its transform, its uvs copied, and the triangles of its chosen submesh offset
/// by the vertices placed before it.
/// </summary>
public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// With generateStrips the indices are written as one triangle strip, the triangles joined by
	/// degenerate ones; otherwise as a triangle list. Both give the same triangles.
	/// </summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> indices = new List<int>();

		foreach (MeshInstance combine in combines)
		{
			int offset = vertices.Count;
			foreach (Vector3 vertex in combine.mesh.vertices)
				vertices.Add(combine.transform.MultiplyPoint(vertex));
			foreach (Vector3 normal in combine.mesh.normals)
				normals.Add(combine.transform.MultiplyVector(normal).normalized);
			uvs.AddRange(combine.mesh.uv);

			int[] triangles = combine.mesh.GetTriangles(combine.subMeshIndex);
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				// A strip joins the next triangle through two repeated indices, and one more when
				// needed so that the triangle starts on an even place and keeps its winding.
				if (generateStrips && indices.Count > 0)
				{
					indices.Add(indices[indices.Count - 1]);
					indices.Add(triangles[i] + offset);
					if (indices.Count % 2 == 1)
						indices.Add(triangles[i] + offset);
				}
				indices.Add(triangles[i] + offset);
				indices.Add(triangles[i + 1] + offset);
				indices.Add(triangles[i + 2] + offset);
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uvs.ToArray();
		if (generateStrips)
			mesh.SetTriangleStrip(indices.ToArray(), 0);
		else
			mesh.triangles = indices.ToArray();
		return mesh;
	}
}
