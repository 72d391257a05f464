/*
 * Builds a strip mesh in edit mode by sampling a Path at evenly spaced parameter values and
 * placing a cross-section of vertices at each sample, offset along the path's right and up
 * vectors. UpdateMesh picks one of the two static generators from meshType, assigns the result to
 * the MeshFilter's sharedMesh and destroys the mesh it replaced. SpeedZone makes a flat ribbon
 * `width` wide, and RailTracks makes two rails with a trapezoid profile lying just outside that
 * width. Both generators check their inputs, fill vertices and UVs, index them into triangles and
 * let Unity compute normals and bounds.
 */
using UnityEngine;

using System;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

[Inspector("Creates a mesh directly in the scene, based on a Path")]
public class PathMesh : MonoBehaviour
{
	[Serializable]
	public enum MeshType
	{
		SpeedZone,
		RailTracks
	}

	public MeshType meshType;

	[Inspector(InspectorOption.NotNull)]
	public Path sourcePath;

	[Inspector("Number of segments along the path", 2, 1000)]
	public int segments = 20;

	[Inspector("Width of the mesh", 0, 100)]
	public float width = 1;

	[Inspector("Distance below the path")]
	public float offsetY = 0;

	[Inspector("Width of each rail for RailTracks mesh", 0, 100)]
	public float railTrackWidth = 0.1f;

	[Inspector("Height of each rail for RailTracks mesh", 0, 100)]
	public float railTrackHeight = 0.05f;

	[Inspector("Should the underside of the rails be generated?")]
	public bool railTrackUnderside = false;

	/// <summary>
	/// Sample i owns vertex 2i on the left and 2i+1 on the right, so each pair of neighbouring
	/// samples forms one quad.
	/// </summary>
	private static Mesh GenerateSpeedZoneMesh(Path sourcePath, int segments, float width, float offsetY)
	{
		if (segments < 2)
		{
			throw new UnityException("PathMesh segments must be at least 2");
		}

		if (sourcePath == null)
		{
			throw new UnityException("PathMesh must have a source path set");
		}

		// Generate vertices
		int numVertices = segments * 2;
		
		Vector3[] vertices = new Vector3[numVertices];
		Vector2[] uv = new Vector2[numVertices];

		int vertexIndex = 0;
		
		for (int i=0; i < segments; i++)
		{
			// dist runs from 0 at the first sample to exactly 1 at the last, so the samples cover
			// the parameter range 0 to GetMaxT. segments-1 is the divisor here, which is why
			// segments must be at least 2.
			float dist = (float)i / (float)(segments-1);
			float pathT = dist * sourcePath.GetMaxT();

			Vector3 pos = sourcePath.GetPos(pathT);
			Vector3 right = sourcePath.GetRight(pathT);
			Vector3 up = sourcePath.GetUp(pathT);
			
			vertices[vertexIndex] = pos - right * (width * 0.5f) + up * offsetY;
			// dist*(segments-1) equals i, so V grows by one per sample and a texture repeats once
			// per segment, while U spans 0 to 1 across the width.
			uv[vertexIndex] = new Vector2(0, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos + right * (width * 0.5f) + up * offsetY;
			uv[vertexIndex] = new Vector2(1, dist * (segments-1));
			vertexIndex++;
		}
		
		// Generate triangles
		int[] triangles = new int[(segments-1)*6];
		int triangleIndex = 0;
		
		// Each gap between samples gets two triangles of three indices. With segments = 20 that is
		// 40 vertices and 114 indices.
		for (int i=0; i < segments-1; i++)
		{
			triangles[triangleIndex++] = (i *2) + 1;
			triangles[triangleIndex++] = (i *2);
			triangles[triangleIndex++] = (i *2) +2;
			
			triangles[triangleIndex++] = (i *2) + 1;
			triangles[triangleIndex++] = (i *2) + 2;
			triangles[triangleIndex++] = (i *2) +3;
		}
		
		// Construct mesh
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();

		return mesh;
	}

	/// <summary>
	/// Each sample gets eight vertices. Indices 0 to 3 trace the left rail's profile from its outer
	/// bottom, over two top corners, to its inner bottom, and 4 to 7 trace the right rail from its
	/// inner bottom to its outer bottom. Each top is inset a quarter of railTrackWidth from both
	/// bottom edges, which gives a trapezoid whose inner edge sits width/2 from the centre.
	/// </summary>
	private static Mesh GenerateRailTracksMesh(Path sourcePath, int segments, float width, float offsetY, float railTrackWidth, float railTrackHeight, bool generateUnderside)
	{
		if (segments < 2)
		{
			throw new UnityException("PathMesh segments must be at least 2");
		}
		
		if (sourcePath == null)
		{
			throw new UnityException("PathMesh must have a source path set");
		}
		
		// Generate vertices
		int numVertices = segments * 8;
		
		Vector3[] vertices = new Vector3[numVertices];
		Vector2[] uv = new Vector2[numVertices];
		
		int vertexIndex = 0;
		
		for (int i=0; i < segments; i++)
		{
			float dist = (float)i / (float)(segments-1);
			float pathT = dist * sourcePath.GetMaxT();
			
			Vector3 pos = sourcePath.GetPos(pathT);
			Vector3 right = sourcePath.GetRight(pathT);
			Vector3 up = sourcePath.GetUp(pathT);
			
			vertices[vertexIndex] = pos - right * (width * 0.5f + railTrackWidth) + up * offsetY;
			uv[vertexIndex] = new Vector2(0, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos - right * (width * 0.5f + railTrackWidth*0.75f) + up * (offsetY+railTrackHeight);
			// U follows the profile from 0 at the outer bottom to 1 at the inner bottom, and is
			// mirrored on the right rail.
			uv[vertexIndex] = new Vector2(0.25f, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos - right * (width * 0.5f + railTrackWidth*0.25f) + up * (offsetY+railTrackHeight);
			uv[vertexIndex] = new Vector2(0.75f, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos - right * (width * 0.5f) + up * offsetY;
			uv[vertexIndex] = new Vector2(1, dist * (segments-1));
			vertexIndex++;

			vertices[vertexIndex] = pos + right * (width * 0.5f) + up * offsetY;
			uv[vertexIndex] = new Vector2(1, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos + right * (width * 0.5f + railTrackWidth*0.25f) + up * (offsetY+railTrackHeight);
			uv[vertexIndex] = new Vector2(0.75f, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos + right * (width * 0.5f + railTrackWidth*0.75f) + up * (offsetY+railTrackHeight);
			uv[vertexIndex] = new Vector2(0.25f, dist * (segments-1));
			vertexIndex++;
			vertices[vertexIndex] = pos + right * (width * 0.5f + railTrackWidth) + up * offsetY;
			uv[vertexIndex] = new Vector2(0, dist * (segments-1));
			vertexIndex++;
		}
		
		// Generate triangles
		int numRailsToGenerate = generateUnderside ? 8 : 6;
		// numRailsToGenerate counts quads per gap: three profile faces per rail, plus each rail's
		// underside when requested. For segments = 20 without the underside this is 19 * 2 * 6 * 3
		// = 684 indices, and with it 912.
		int[] triangles = new int[(segments-1)*2*numRailsToGenerate*3];
		int triangleIndex = 0;
		
		for (int i=0; i < segments-1; i++)
		{
			// Joins profile vertices v and v+1 with the same pair in the next sample, 8 indices
			// later, forming the left rail's outer side, top and inner side.
			for (int v=0; v < 3; v++)
			{
				triangles[triangleIndex++] = (i*8) + v;
				triangles[triangleIndex++] = (i*8) + v + 8;
				triangles[triangleIndex++] = (i*8) + v + 1;
				
				triangles[triangleIndex++] = (i*8) + v + 1;
				triangles[triangleIndex++] = (i*8) + v + 8;
				triangles[triangleIndex++] = (i*8) + v + 9;
			}
			
			if (generateUnderside)
			{
				// Closes the left rail's bottom between its outer (0) and inner (3) bottom
				// vertices.
				triangles[triangleIndex++] = (i*8) + 0;
				triangles[triangleIndex++] = (i*8) + 3;
				triangles[triangleIndex++] = (i*8) + 8;
				
				triangles[triangleIndex++] = (i*8) + 3;
				triangles[triangleIndex++] = (i*8) + 11;
				triangles[triangleIndex++] = (i*8) + 8;
			}

			for (int v=0; v < 3; v++)
			{
				triangles[triangleIndex++] = (i*8) + v+4;
				triangles[triangleIndex++] = (i*8) + v+12;
				triangles[triangleIndex++] = (i*8) + v+5;
				
				triangles[triangleIndex++] = (i*8) + v+5;
				triangles[triangleIndex++] = (i*8) + v+12;
				triangles[triangleIndex++] = (i*8) + v+13;
			}

			if (generateUnderside)
			{
				triangles[triangleIndex++] = (i*8) + 4;
				triangles[triangleIndex++] = (i*8) + 7;
				triangles[triangleIndex++] = (i*8) + 12;
				
				triangles[triangleIndex++] = (i*8) + 7;
				triangles[triangleIndex++] = (i*8) + 15;
				triangles[triangleIndex++] = (i*8) + 12;
			}
		}
		
		// Construct mesh
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
		
		return mesh;
	}

	[Inspector("Update the mesh in the scene")]
	public void UpdateMesh()
	{
		// The mesh is rebuilt only outside play mode; during play the call does nothing.
		if (!Application.isPlaying)
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			// If a generator throws, the filter keeps this mesh and nothing is destroyed.
			Mesh prevMesh = meshFilter.sharedMesh;

			if (meshType == MeshType.SpeedZone)
			{
				meshFilter.sharedMesh = GenerateSpeedZoneMesh(sourcePath, segments, width, offsetY);
			}
			else if (meshType == MeshType.RailTracks)
			{
				meshFilter.sharedMesh = GenerateRailTracksMesh(sourcePath, segments, width, offsetY, railTrackWidth, railTrackHeight, railTrackUnderside);
			}
			else
			{
				throw new UnityException("Unhandled mesh type: " + meshType.ToString());
			}

			if (prevMesh != null)
			{
				// Edit mode needs DestroyImmediate, because deferred Destroy is not allowed there.
				UnityEngine.Object.DestroyImmediate(prevMesh);
			}
		}
	}
}
