/*
 * Turns rocktree node data into Unity game objects: one child object per mesh, each with a
 * texture, a mesh and an octant mask in its fourth UV channel, all parented under a container
 * object for the node. The two coroutines decode off the main thread after
 * CielaSpike.Ninja.JumpBack. They return with JumpToUnity before ProcessContainer touches any
 * Unity object. ParseAsync copies already-decoded buffers out of native memory, while
 * ParseAsyncProto and the synchronous Parse deserialize a NodeData protobuf and run the byte
 * decoders themselves. Those decoders read planar, delta-coded byte arrays for vertices, texture
 * coordinates and normals, plus a varint triangle strip whose positions are split into layer and
 * octant ranges.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AOT;

using geo_globetrotter_proto_rocktree;
using Texture = geo_globetrotter_proto_rocktree.Texture;


namespace Google.EUDK {
  internal class RockProtoParser {
    /// <summary>
    /// Created once, on the main thread, by the first ProcessContainer call and then reused for
    /// every renderer; each use reloads it from the renderer before the texture is set.
    /// </summary>
    private static MaterialPropertyBlock _materialPropertyBlock;
    /// <summary>
    /// Cached shader property ID for _MainTex, set together with the property block so the string
    /// lookup happens only once.
    /// </summary>
    private static int _mainTextureId;

    /// <summary>
    /// Carries one node between a coroutine and its caller: ParseAsyncProto fills _GlobeFromMesh
    /// and ProcessContainer fills _Node with the new container object.
    /// </summary>
    internal class DecodeContainer {
      internal NodePath _NodePath;
      internal Matrix4x4d _GlobeFromMesh;
      internal GameObject _Node;
    }

    /// <summary>
    /// Copies each mesh's native buffers into managed arrays and frees every pointer right after
    /// its copy, subtracting its byte size from howMuchMemoryToFree, which must equal the sum of
    /// all these buffers for the later assertion to hold. One mesh with 100 vertices, 300 indices,
    /// 100 texture coordinates and a 4096-byte texture accounts for 4096 + 1200 + 1200 + 1200 + 800
    /// + 400 = 8896 bytes.
    /// </summary>
    public static IEnumerator ParseAsync(DecodeContainer data, Material earthMaterial, EUDKNativePluginData.ProtoRockStructMesh[] meshes, string octant_path, int howMuchMemoryToFree) {
      // Everything up to JumpToUnity runs on a background thread, so no Unity object may be
      // created before that point.
      yield return CielaSpike.Ninja.JumpBack;

      Rich3DContainer[] rich3Ds = new Rich3DContainer[meshes.Length];
      for (int i = 0; i < meshes.Length; ++i) {
        Rich3DContainer rich3D = new Rich3DContainer();
        // This hash code string later becomes the texture's name.
        rich3D._NodeDataHash = meshes[i].GetHashCode().ToString();
        rich3D._TextureData = new byte[meshes[i]._TextureSize];
        System.Runtime.InteropServices.Marshal.Copy(meshes[i]._TexturePtr, rich3D._TextureData, 0, meshes[i]._TextureSize);
        Memory.FreeNativeMemory(meshes[i]._TexturePtr);
        howMuchMemoryToFree -= meshes[i]._TextureSize;
        rich3D._TextureWidth = (uint)meshes[i]._TextureWidth;
        rich3D._TextureHeight = (uint)meshes[i]._TextureHeight;
        rich3D._TextureRawFormat = meshes[i]._TextureFormat;

        int[] Indices = new int[meshes[i]._NumIndices];
        System.Runtime.InteropServices.Marshal.Copy(meshes[i]._IndicesPtr, Indices, 0, meshes[i]._NumIndices);
        Memory.FreeNativeMemory(meshes[i]._IndicesPtr);
        howMuchMemoryToFree -= System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * meshes[i]._NumIndices;

        // this is on purpose. normals come from a pointer in many floats.
        // vertices come from the same pointer in 3 floats. tex coords come from
        // that same pointer from 2 floats.
        float[] MemoryMarsharller = new float[Math.Max(meshes[i]._NumVertices * 3, meshes[i]._NumTextureCoordinates * 2)];
        // copy Normals because conversion is needed
        System.Runtime.InteropServices.Marshal.Copy(meshes[i]._NormalsPtr, MemoryMarsharller, 0, meshes[i]._NumVertices * 3);
        // Each pointer is freed immediately after its copy, so it must not be read again later in
        // the loop.
        Memory.FreeNativeMemory(meshes[i]._NormalsPtr);
        howMuchMemoryToFree -= System.Runtime.InteropServices.Marshal.SizeOf(typeof(float)) * meshes[i]._NumVertices * 3;
        Vector3[] Normals = new Vector3[meshes[i]._NumVertices];
        for (int j = 0; j < meshes[i]._NumVertices; ++j) {
          Normals[j].x = MemoryMarsharller[j * 3];
          Normals[j].y = MemoryMarsharller[j * 3 + 1];
          Normals[j].z = MemoryMarsharller[j * 3 + 2];
        }

        // copy Vertices because conversion is needed
        System.Runtime.InteropServices.Marshal.Copy(meshes[i]._VerticesPtr, MemoryMarsharller, 0, meshes[i]._NumVertices * 3);
        Memory.FreeNativeMemory(meshes[i]._VerticesPtr);
        howMuchMemoryToFree -= System.Runtime.InteropServices.Marshal.SizeOf(typeof(float)) * meshes[i]._NumVertices * 3;
        Vector3[] Vertices = new Vector3[meshes[i]._NumVertices];
        for (int j = 0; j < meshes[i]._NumVertices; ++j) {
          Vertices[j].x = MemoryMarsharller[j * 3];
          Vertices[j].y = MemoryMarsharller[j * 3 + 1];
          Vertices[j].z = MemoryMarsharller[j * 3 + 2];
        }

        // Reuses the scratch array; only the first two floats per coordinate are read back, so
        // vertex values left past that count do no harm.
        System.Runtime.InteropServices.Marshal.Copy(meshes[i]._TextureCoordinatesPtr, MemoryMarsharller, 0, meshes[i]._NumTextureCoordinates * 2);
        Memory.FreeNativeMemory(meshes[i]._TextureCoordinatesPtr);
        howMuchMemoryToFree -= System.Runtime.InteropServices.Marshal.SizeOf(typeof(float)) * meshes[i]._NumTextureCoordinates * 2;
        Vector2[] TextureCoordinates = new Vector2[meshes[i]._NumTextureCoordinates];
        for (int j = 0; j < meshes[i]._NumTextureCoordinates; ++j) {
          TextureCoordinates[j].x = MemoryMarsharller[j * 2];
          TextureCoordinates[j].y = MemoryMarsharller[j * 2 + 1];
        }

        // Octant values arrive as one int per vertex and are stored in x of a Vector2 so they can
        // go into the mesh's uv4 channel, the same slot DecodeTriangles fills on the protobuf
        // path.
        int[] Octants = new int[meshes[i]._NumVertices];
        System.Runtime.InteropServices.Marshal.Copy(meshes[i]._OctantsPtr, Octants, 0, meshes[i]._NumVertices);
        Memory.FreeNativeMemory(meshes[i]._OctantsPtr);
        howMuchMemoryToFree -= System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * meshes[i]._NumVertices;
        Vector2[] OctantsVec2 = new Vector2[Octants.Length];
        for (int j = 0; j < Octants.Length; ++j) {
          OctantsVec2[j] = new Vector2(Octants[j], 0);
        }

        rich3D._Vertices = Vertices;
        rich3D._Octants = OctantsVec2;
        rich3D._Indices = Indices;
        rich3D._Normals = Normals;
        rich3D._TexCoords = TextureCoordinates;
        rich3Ds[i] = rich3D;
      }

      yield return CielaSpike.Ninja.JumpToUnity;
      // Checked on the main thread after all copies; any mismatch between the caller's byte total
      // and the sizes freed above fails the assertion.
      Assertions.RAssert(howMuchMemoryToFree == 0, "Not all managed memory got deleted, there are still " + howMuchMemoryToFree + " bytes not freed.");
      ProcessContainer(octant_path, rich3Ds, data, earthMaterial);
    }

    /// <summary>
    /// Deserializes a NodeData on a background thread, sets the node's globe-from-mesh matrix and
    /// decodes every mesh with the byte decoders below. Only the first texture of each mesh, and
    /// the first data buffer of that texture, are used.
    /// </summary>
    public static IEnumerator ParseAsyncProto(Stream stream, DecodeContainer data, Material earthMaterial) {
      yield return CielaSpike.Ninja.JumpBack;

      NodeData node_data = ProtoBuf.Serializer.Deserialize<NodeData>(stream);
      
      data._GlobeFromMesh = Matrix4x4d.CreateFromColumnMajor(node_data.matrix_globe_from_mesh.ToArray());

      Rich3DContainer[] rich3Ds = new Rich3DContainer[node_data.meshes.Count];
      for (int i = 0; i < node_data.meshes.Count; ++i) {
        // Rich3DContainer is a struct, so indexing the array writes straight into its elements and
        // no per-element construction is needed.
        rich3Ds[i]._NodeDataHash = node_data.meshes[i].GetHashCode().ToString();
        rich3Ds[i]._TextureData = node_data.meshes[i].texture[0].data[0];  // !! [0]
        rich3Ds[i]._TextureWidth = node_data.meshes[i].texture[0].width;  // !! [0]
        rich3Ds[i]._TextureHeight = node_data.meshes[i].texture[0].height;   // !! [0]
        rich3Ds[i]._TextureRawFormat = node_data.meshes[i].texture[0].format;   // !! [0]


        rich3Ds[i]._Vertices = DecodeVertices(node_data.meshes[i].vertices);

        // Ranges must be read before the triangles, since DecodeTriangles uses them to tag each
        // vertex with its octant and to drop triangles above layer 2.
        List<OctantRange> octantRanges = ReadLayersAndOctants(node_data.meshes[i].layer_and_octant_counts);

        // Sized by vertex count because DecodeTriangles indexes it with decoded vertex indices;
        // vertices the strip never references keep a zero mask.
        Vector2[] octantMasks = new Vector2[rich3Ds[i]._Vertices.Length];
        rich3Ds[i]._Indices = DecodeTriangles(
          node_data.meshes[i].indices, false, node_data.meshes[i].skirt_flags,
          octantRanges, octantMasks);

        rich3Ds[i]._Octants = octantMasks;

        // The normal table belongs to the node, not the mesh, and is decoded again for each mesh.
        Vector3[] normalTable = DecodeNormalTable(node_data.normal_table);
        rich3Ds[i]._Normals = DecodeNormals(node_data.meshes[i].normals, normalTable, rich3Ds[i]._Vertices.Length);

        rich3Ds[i]._TexCoords = DecodeTexCoords(
          node_data.meshes[i].texture_coordinates,
          node_data.meshes[i].uv_offset_and_scale, rich3Ds[i]._Vertices.Length);
      }

      yield return CielaSpike.Ninja.JumpToUnity;
      // Without a node key the container object is created unnamed.
      ProcessContainer(node_data.node_key != null?node_data.node_key.path:null, rich3Ds, data, earthMaterial);
    }

    /// <summary>
    /// Decoded arrays for one mesh, ready to hand to Unity; _Octants goes to uv4 with the octant
    /// value in x and zero in y, and every per-vertex array has the vertex count as its length.
    /// </summary>
    internal struct Rich3DContainer {
      internal int[] _Indices;
      internal string _NodeDataHash;
      internal Vector3[] _Normals;
      internal Vector2[] _TexCoords;
      internal byte[] _TextureData;
      internal Vector3[] _Vertices;
      internal Vector2[] _Octants;
      internal uint _TextureWidth;
      internal uint _TextureHeight;
      internal Texture.Format _TextureRawFormat;
    }

    /// <summary>
    /// Must run on the main thread. Creates the container object, then one child per mesh with its
    /// own texture and mesh; all children share earthMaterial and get their texture through the
    /// static property block, so the material itself is never copied.
    /// </summary>
    private static void ProcessContainer(string octant_path, Rich3DContainer[] rich3Ds, DecodeContainer data, Material earthMaterial) {
      if (_materialPropertyBlock == null) {
        _materialPropertyBlock = new MaterialPropertyBlock();
        _mainTextureId = Shader.PropertyToID("_MainTex");
      }

      // Create container game object.
      if (octant_path != null) {
        data._Node = new GameObject(octant_path);
      } else {
        data._Node = new GameObject();
      }

      TextureFormat textureFormat = TextureFormat.RGB24;
      for (int textureIndex = 0; textureIndex < rich3Ds.Length; ++textureIndex) {

        // Reset for each mesh; formats outside the switch fall back to RGB24, and their raw bytes
        // are then loaded as RGB24 data.
        textureFormat = TextureFormat.RGB24;
        switch (rich3Ds[textureIndex]._TextureRawFormat) {
          case Texture.Format.JPG: {
            textureFormat = TextureFormat.RGB24;
            break;
          }
          case Texture.Format.CRN_DXT1: {
            textureFormat = TextureFormat.DXT1Crunched;
            break;
          }
          case Texture.Format.DXT1: {
            textureFormat = TextureFormat.DXT1;
            break;
          }
          case Texture.Format.ETC1: {
            textureFormat = TextureFormat.ETC_RGB4;
            break;
          }
          case Texture.Format.PVRTC2: {
            textureFormat = TextureFormat.PVRTC_RGB2;
            break;
          }
          case Texture.Format.PVRTC4: {
            textureFormat = TextureFormat.PVRTC_RGB4;
            break;
          }
          default: {
            textureFormat = TextureFormat.RGB24;
            break;
          }
        }

        // Create node game object.
        GameObject nodeGameObject = new GameObject("go" + textureIndex,
                                                  typeof(MeshRenderer),
                                                  typeof(MeshFilter));

        Texture2D texture = new Texture2D((int)rich3Ds[textureIndex]._TextureWidth,
                    (int)rich3Ds[textureIndex]._TextureHeight, textureFormat, false);
        texture.name = rich3Ds[textureIndex]._NodeDataHash;
        // JPG bytes are decoded by LoadImage, which sizes the texture to the image and, with true,
        // releases the CPU copy; all other formats are uploaded byte for byte.
        if (rich3Ds[textureIndex]._TextureRawFormat == Texture.Format.JPG) {
          texture.LoadImage(rich3Ds[textureIndex]._TextureData, true);
        } else {
          // This requires the raw format to match the Unity format.
          texture.LoadRawTextureData(rich3Ds[textureIndex]._TextureData);
          // Apply with makeNoLongerReadable true frees the CPU-side copy after upload, so the
          // pixels can't be read back later.
          texture.Apply(false, true);
        }
        // Clamp keeps samples at tile edges from wrapping onto the opposite side of the texture.
        texture.wrapMode = TextureWrapMode.Clamp;

        MeshRenderer meshRenderer = nodeGameObject.GetComponent<MeshRenderer>();

        meshRenderer.sharedMaterial = earthMaterial;

        // Do not remove this GetPropertyBlock.
        // It is here to prevent the shader/shared material, from being confused with own
        // properties.
        meshRenderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetTexture(_mainTextureId, texture);
        meshRenderer.SetPropertyBlock(_materialPropertyBlock);  // could be applied to earthMaterial

        MeshFilter meshFilter = nodeGameObject.GetComponent<MeshFilter>();
        // Vertices must be set before triangles, because Unity rejects triangle indices past the
        // current vertex array; uv4, normals and uv must match the vertex count.
        meshFilter.mesh.vertices = rich3Ds[textureIndex]._Vertices;
        meshFilter.mesh.uv4 = rich3Ds[textureIndex]._Octants;
        meshFilter.mesh.triangles = rich3Ds[textureIndex]._Indices;
        meshFilter.mesh.normals = rich3Ds[textureIndex]._Normals;
        meshFilter.mesh.uv = rich3Ds[textureIndex]._TexCoords;
        meshFilter.mesh.RecalculateBounds();
        // UploadMeshData(true) drops the CPU copy, so the mesh can't be read or edited after this.
        meshFilter.mesh.UploadMeshData(true);

        nodeGameObject.transform.parent = data._Node.transform;
        }
    }

    /// <summary>
    /// Synchronous counterpart of ParseAsyncProto that builds the objects directly; unlike
    /// ProcessContainer it gives each renderer its own material instance through .material and
    /// leaves the wrap mode unset.
    /// </summary>
    public static GameObject Parse(Stream stream, out Matrix4x4d globeFromMesh) {
      NodeData nodeData = ProtoBuf.Serializer.Deserialize<NodeData>(stream);

      GameObject node;
      if (nodeData.node_key != null) {
        node = new GameObject(nodeData.node_key.path);
      } else {
        node = new GameObject();
      }

      globeFromMesh = Matrix4x4d.CreateFromColumnMajor(nodeData.matrix_globe_from_mesh.ToArray());

      for (int i = 0; i < nodeData.meshes.Count; ++i) {
        GameObject meshGameObject = new GameObject("go" + i, typeof(MeshRenderer), typeof(MeshFilter));

        Texture tex = nodeData.meshes[i].texture[0];

        byte[] textureData = tex.data[0];
        TextureFormat textureFormat = TextureFormat.RGB24;
        // This switch has no default, so unlisted formats keep the RGB24 set above.
        switch (tex.format) {
          case Texture.Format.JPG: {
            textureFormat = TextureFormat.RGB24;
            break;
          }
          case Texture.Format.CRN_DXT1: {
            textureFormat = TextureFormat.DXT1Crunched;
            break;
          }
          case Texture.Format.DXT1: {
            textureFormat = TextureFormat.DXT1;
            break;
          }
          case Texture.Format.ETC1: {
            textureFormat = TextureFormat.ETC_RGB4;
            break;
          }
          case Texture.Format.PVRTC2: {
            textureFormat = TextureFormat.PVRTC_RGB2;
            break;
          }
          case Texture.Format.PVRTC4: {
            textureFormat = TextureFormat.PVRTC_RGB4;
            break;
          }
        }
        Texture2D texture = new Texture2D((int)tex.width, (int)tex.height, textureFormat, false);
        texture.name = nodeData.meshes[i].GetHashCode().ToString();
        if (tex.format == Texture.Format.JPG) {
          texture.LoadImage(textureData, true);
        } else {
          // This requires the raw format to match the Unity format.
          texture.LoadRawTextureData(textureData);
          texture.Apply(false, true);
        }

        // Each .material access returns the renderer's own material instance, created on first
        // access.
        meshGameObject.GetComponent<MeshRenderer>().material.name = nodeData.meshes[i].GetHashCode().ToString();
        meshGameObject.GetComponent<MeshRenderer>().material.mainTexture = texture;

        MeshFilter meshFilter = meshGameObject.GetComponent<MeshFilter>();
        Vector3[] vertices = DecodeVertices(nodeData.meshes[i].vertices);
        meshFilter.mesh.vertices = vertices;

        List<OctantRange> octantRanges = ReadLayersAndOctants(nodeData.meshes[i].layer_and_octant_counts);

        Vector2[] octantMasks = new Vector2[vertices.Length];
        int[] indices = DecodeTriangles(
          nodeData.meshes[i].indices, false, nodeData.meshes[i].skirt_flags,
          octantRanges, octantMasks);

        meshFilter.mesh.triangles = indices;
        meshFilter.mesh.uv4 = octantMasks;

        Vector3[] normalTable = DecodeNormalTable(nodeData.normal_table);
        Vector3[] normals = DecodeNormals(nodeData.meshes[i].normals, normalTable, vertices.Length);
        meshFilter.mesh.normals = normals;
        
        Vector2[] texCoords = DecodeTexCoords(
          nodeData.meshes[i].texture_coordinates,
          nodeData.meshes[i].uv_offset_and_scale, vertices.Length);
        meshFilter.mesh.uv = texCoords;

        meshFilter.mesh.RecalculateBounds();
        meshFilter.mesh.UploadMeshData(true);

        meshGameObject.transform.parent = node.transform;
      }

      return node;
    }

    /// <summary>
    /// Vertices come as three planes of bytes, all x then all y then all z, each holding deltas
    /// summed in byte arithmetic, so values wrap modulo 256; z is negated. For x bytes 10, 5, 250
    /// the x values are 10, 15 and 9. At least one vertex is needed, since index 0 is read
    /// unconditionally, and bytes beyond a multiple of three are ignored.
    /// </summary>
    private static Vector3[] DecodeVertices(byte[] vData) {
      int numVertices = vData.Length / 3;

      Vector3[] vertices = new Vector3[numVertices];

      int offset = 0;
      int xOffset = offset;
      int yOffset = offset + numVertices;
      int zOffset = offset + 2 * numVertices;
      byte x = vData[xOffset];
      byte y = vData[yOffset];
      byte z = vData[zOffset];
      vertices[0] = new Vector3((float)x, (float)y, -(float)z);

      // xOffset doubles as the vertex index because the x plane starts at offset 0.
      while (xOffset < (numVertices - 1)) {
         x += vData[++xOffset];
         y += vData[++yOffset];
         z += vData[++zOffset];
         vertices[xOffset] = new Vector3((float)x, (float)y, -(float)z);
      }
      return vertices;
    }

    /// <summary>
    /// The first four bytes give uMax and vMax as little-endian 16-bit values, followed by four
    /// planes of vertexCount bytes: low u, low v, high u, high v deltas. Each coordinate
    /// accumulates its delta modulo max + 1 and maps to (value + offset) * scale, with v flipped.
    /// With uMax 255 and no override, scale is 1/256 and offset 0.5, so u at 250 plus delta 10
    /// wraps to 4, giving 4.5/256.
    /// </summary>
    private static Vector2[] DecodeTexCoords(byte[] tcData, List<float> uvOffsetAndScale, int vertexCount) {
      float uOffset = 0.5f;
      float vOffset = 0.5f;
      float uScale = 0.0f;
      float vScale = 0.0f;
      int uDelta = 0;
      int uMax = 0;
      int vMax = 0;
      int vDelta = 0;
      int u = 0;
      int v = 0;

      uMax = tcData[0] | tcData[1] << 8;
      vMax = tcData[2] | tcData[3] << 8;

      uScale = 1.0f / (uMax + 1);
      vScale = 1.0f / (vMax + 1);

      // A four-value uvOffsetAndScale replaces both defaults; any other length keeps them.
      if (uvOffsetAndScale != null && uvOffsetAndScale.Count == 4) {
        uOffset = uvOffsetAndScale[0];
        vOffset = uvOffsetAndScale[1];
        uScale = uvOffsetAndScale[2];
        vScale = uvOffsetAndScale[3];
      }

      Vector2[] texCoords = new Vector2[vertexCount];

      for (int i = 0; i < vertexCount; ++i) {
        int u0 = tcData[4 + i];
        int v0 = tcData[4 + i + vertexCount];
        int u1 = tcData[4 + i + 2 * vertexCount];
        int v1 = tcData[4 + i + 3 * vertexCount];
        uDelta = u0 | u1 << 8;
        vDelta = v0 | v1 << 8;

        u = (u + uDelta) % (uMax + 1);
        v = (v + vDelta) % (vMax + 1);
        texCoords[i] = new Vector2((u + uOffset) * uScale, 1.0f - (v + vOffset) * vScale);
      }
      return texCoords;
    }

    /// <summary>
    /// Layout: a 16-bit little-endian entry count, a shift amount in byte 2 held in zThreshold,
    /// then count s bytes and count t bytes. Each byte is shifted left by that amount, its low bits
    /// refilled from its own low bits, and truncated to 8 bits; with a shift of 2, 63 becomes 252 +
    /// 3 = 255 and 0 stays 0, so the full 0 to 255 range is reached before scaling to 0..1.
    /// </summary>
    private static Vector3[] DecodeNormalTable(byte[] ntData) {
      int offset = 0;
      int countOffset = offset + 1;
      int count = ntData[offset] + (ntData[countOffset] << 8);
      int zThreshold = ntData[2];
      int nsOffset = 3;
      int ntOffset = nsOffset + count;
      Vector3[] normalTable = new Vector3[count];
      for (int i = 0; i < count; ++i) {
        byte sByte = ntData[nsOffset + i];
        byte s = (byte)((sByte << zThreshold) + (sByte & ((1 << zThreshold) - 1)));
        byte tByte = ntData[ntOffset + i];
        byte t = (byte)((tByte << zThreshold) + (tByte & ((1 << zThreshold) - 1)));
        normalTable[i] = OctahedralMapToUnitVector(s / 255.0f, t / 255.0f);
      }
      return normalTable;
    }

    /// <summary>
    /// Maps a point in the unit square onto the unit sphere. The diamond where |s + t - 1| &lt;=
    /// 0.5 and |s - t| &lt;= 0.5 holds positive x; points outside it are folded into the diamond
    /// and get negative x. The centre (0.5, 0.5) gives (1, 0, 0), and the corner (0, 0) folds to
    /// the centre and gives (-1, 0, 0).
    /// </summary>
    private static Vector3 OctahedralMapToUnitVector(float sIn, float tIn) {
      float sPrime = sIn + tIn;
      float tPrime = sIn - tIn;

      float xSign = 1.0f;
      float s = sIn;
      float t = tIn;
      if (sPrime < 0.5 || sPrime > 1.5 || tPrime < -0.5 || tPrime > 0.5) {
        xSign = -1.0f;
        if (sPrime <= 0.5) {
          s = 0.5f - tIn;
          t = 0.5f - sIn;
        } else if (sPrime >= 1.5) {
          s = 1.5f - tIn;
          t = 1.5f - sIn;
        } else if (tPrime <= -0.5) {
          s = tIn - 0.5f;
          t = sIn + 0.5f;
        } else {
          s = tIn + 0.5f;
          t = sIn - 0.5f;
        }
        sPrime = s + t;
        tPrime = s - t;
      }

      float y = 2.0f * s - 1.0f;
      float z = 2.0f * t - 1.0f;
      // x is the distance to the nearest diamond edge, 0 on an edge and 1 at the centre; the
      // vector is normalized afterwards because its raw length isn't 1.
      float x = xSign * Math.Min(Math.Min(2.0f * sPrime - 1.0f, 3.0f - 2.0f * sPrime),
                                Math.Min(2.0f * tPrime + 1.0f, 1.0f - 2.0f * tPrime));
      return new Vector3(x, y, -z).normalized;
    }

    /// <summary>
    /// Each normal is a 16-bit index into the table, with low bytes in the first vertexCount bytes
    /// and high bytes in the next vertexCount; an index past the table's end throws.
    /// </summary>
    private static Vector3[] DecodeNormals(byte[] nData, Vector3[] normalTable, int vertexCount) {
      int uOffset = 0;
      int vOffset = vertexCount;
      Vector3[] normals = new Vector3[vertexCount];
      for (int i = 0; i < vertexCount; ++i) {
        int index = nData[uOffset + i] + (nData[vOffset + i] << 8);
        normals[i] = normalTable[index];
      }
      return normals;
    }

    /// <summary>
    /// One run of strip positions; _RangeEnd is its exclusive end position, counted cumulatively
    /// from the start of the strip.
    /// </summary>
    private struct OctantRange {
      internal int _RangeEnd;
      internal int _Layer;
      internal Octant _Octant;
    }

    /// <summary>
    /// Reads a varint range count, then one varint index count per range slot; slot i stands for
    /// layer i / 8 and octant i % 8, so slots 0 to 7 are layer 0. Empty slots are dropped and the
    /// rest get cumulative ends. Counts 6 at slot 1 and 9 at slot 10 give (end 6, layer 0, octant
    /// 1) and (end 15, layer 1, octant 3 after the swap).
    /// </summary>
    private static List<OctantRange> ReadLayersAndOctants(byte[] layerAndOctantCounts) {
      int value = 0;
      int offset = 0;

      int rangeLengthUsed = ReadVarInt(layerAndOctantCounts, offset, out value);
      offset += rangeLengthUsed;
      int numRanges = value;
      // Every range count takes at least one byte of the remaining buffer.
      if (rangeLengthUsed <= 0 || numRanges < 0 || numRanges > layerAndOctantCounts.Length - offset) {
        throw new InvalidDataException("Invalid layer and octant range count: " + numRanges);
      }

      List<OctantRange> octantRanges = new List<OctantRange>(numRanges);
      int rangeEnd = 0;
      for (int i = 0; i < numRanges; ++i) {
        rangeLengthUsed = ReadVarInt(layerAndOctantCounts, offset, out value);
        offset += rangeLengthUsed;

        // Zero-count slots add no range, so DecodeTriangles never meets an empty one.
        if (value > 0) {
          int layer = i >> 3;
          int octantNumber = i & 0x7;
          //  Hack!These octants were encodedwithbug where1,2 oredand3,6 anded.
          switch (octantNumber) {
            case 2:
              octantNumber = 3;
              break;
            case 3:
              octantNumber = 2;
              break;
            case 6:
              octantNumber = 7;
              break;
            case 7:
              octantNumber = 6;
              break;
          }
          //  End HACK!

          rangeEnd += value;
          octantRanges.Add(new OctantRange() {
          _RangeEnd = rangeEnd, _Layer = layer, _Octant = new Octant((byte)octantNumber) });
        }
      }
      return octantRanges;
    }

    /// <summary>
    /// Decodes a triangle strip: a varint position count, then one encoded index per position as
    /// read by ParseIndexValue. Position i closes the triangle (i-2, i-1, i); triangles repeating a
    /// vertex are dropped, as are those in a range above layer 2, and every vertex touched gets the
    /// mask of the octant whose range holds that position. The result is trimmed to the triangles
    /// kept.
    /// </summary>
    private static int[] DecodeTriangles(byte[] iData, bool skipSkirts, byte[] skirtFlags,
      List<OctantRange> octantRanges, Vector2[] octantMasksOut) {

      int offset = 0;
      int highWaterMark = 0;
      int indexCount = ParseIndexValue(iData, ref offset, ref highWaterMark);
      // Every index takes at least one byte of the remaining buffer.
      if (indexCount > iData.Length - offset) {
        throw new InvalidDataException("Invalid index count: " + indexCount);
      }

      // Room for the most triangles a strip of indexCount positions can give; a count below 2
      // makes the length negative, which throws.
      int[] indices = new int[(indexCount - 2) * 3];

      int rangeIndex = 0;
      // At least one range is required; the first one covers positions 0 and 1, which are read
      // before the loop.
      int rangeEnd = octantRanges[rangeIndex]._RangeEnd;
      Octant octant = octantRanges[rangeIndex]._Octant;
      int level = octantRanges[rangeIndex]._Layer;

      int i0 = ParseIndexValue(iData, ref offset, ref highWaterMark);
      int i1 = ParseIndexValue(iData, ref offset, ref highWaterMark);

      octantMasksOut[i0].x = (byte)new OctantMask(octant);
      octantMasksOut[i1].x = (byte)new OctantMask(octant);

      int i2;
      int indicesOffset = 0;
      int numTriangles = 0;
      int numSkipped = 0;
      for (int i = 2; i < indexCount; ++i) {
        // Ranges are contiguous, so moving on when the position reaches the current end is enough;
        // a position past the last range's end throws.
        if (i == rangeEnd) {
          ++rangeIndex;
          rangeEnd = octantRanges[rangeIndex]._RangeEnd;
          octant = octantRanges[rangeIndex]._Octant;
          level = octantRanges[rangeIndex]._Layer;
        }   

        i2 = ParseIndexValue(iData, ref offset, ref highWaterMark);
        // A vertex shared between ranges keeps the mask of the last position that uses it.
        octantMasksOut[i2].x = (byte)new OctantMask(octant);

        // Triangle k = i - 2 reads bit k % 8 of byte k / 8; for i = 12 that is bit 2 of byte 1.
        if (skipSkirts && (skirtFlags[(i - 2) / 8] & (1 << ((i - 2) % 8))) != 0) {
          ++numSkipped;
        } else if (level <= 2) {
          if (i0 != i1 && i1 != i2 && i2 != i0) {
            indices[indicesOffset] = i0;
            ++indicesOffset;
            // Strip triangles alternate orientation, so even positions swap the last two indices
            // to keep one winding: strip 0, 1, 2, 3 gives (0, 2, 1) and (1, 2, 3), which share
            // edge 1-2 in opposite directions.
            if ((i & 1) == 0) {  // if even.
              indices[indicesOffset] = i2;
              ++indicesOffset;
              indices[indicesOffset] = i1;
              ++indicesOffset;
            } else {
              indices[indicesOffset] = i1;
              ++indicesOffset;
              indices[indicesOffset] = i2;
              ++indicesOffset;
            }
          } else {
            // numTriangles counts the degenerate triangles here.
            ++numTriangles;
          }
        }

        i0 = i1;
        i1 = i2;
      }

      // Shrinks the array to the indices actually written, dropping room left by skipped and
      // degenerate triangles.
      Array.Resize(ref indices, indicesOffset);
      return indices;
    }

    /// <summary>
    /// Reads one varint and turns it into a vertex index relative to highWaterMark, the next index
    /// not yet seen. A 0 yields highWaterMark and advances it; any other value v yields
    /// highWaterMark - v, a vertex seen earlier. Starting at 0, the values 0, 0, 0, 2 decode to 0,
    /// 1, 2, 1. Returns -1 when no varint can be read.
    /// </summary>
    private static int ParseIndexValue(byte[] buffer, ref int offset,
      ref int highWaterMark) {
      int value = 0;
      int rangeLengthUsed = ReadVarInt(buffer, offset, out value);
      if (rangeLengthUsed <= 0) {
        return -1;  // Might indicate an error.
      }
      offset += rangeLengthUsed;

      // True only when reading began at offset 0, so the leading count comes back as read and
      // leaves highWaterMark alone.
      if (offset == rangeLengthUsed) {  // If we only read one value.
        return value;
      }
      int decodedIndex = highWaterMark - value;
      if (value == 0) {
        highWaterMark++;
      }
      return decodedIndex;
    }

    /// <summary>
    /// Reads a little-endian base-128 varint of up to 10 bytes: each byte adds seven bits, and a
    /// set top bit means another byte follows. Bytes 0xAC 0x02 give 44 + 2 * 128 = 300 and return
    /// 2. Returns the bytes used, -1 if the buffer or the 10-byte limit ends with the top bit still
    /// set, and 0 for a negative index (outValue -1) or a read at the buffer's end (outValue 0).
    /// </summary>
    private static int ReadVarInt(byte[] buffer, int index,
      out int outValue) {
      outValue = -1;
      if (index < 0) {
        return 0;
      }

      int dvarint = 0;
      int cByte = 0;
      int n = Math.Min(10, buffer.Length - index);
      int cont = 0x80;
      for (; cByte < n && (cont & 0x80) != 0; ++cByte) {
        cont = buffer[index + cByte];
        dvarint |= ((cont & 0x7f) << (cByte * 7));
      }
      outValue = dvarint;
      if (cByte > 0 && (cont & 0x80) != 0) {
        return -1;
      }
      return cByte;
    }
  }
}
