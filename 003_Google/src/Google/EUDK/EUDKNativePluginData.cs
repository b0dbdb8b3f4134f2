using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace Google.EUDK {
  /// <summary>
  /// Managed mirrors of native cache data. The field order of the marshalled structs must match the
  /// native layout.
  /// </summary>
  internal class EUDKNativePluginData {
    // ------------------------------------------------------------------------
    // TraversalResult
    //
    // The managed data types that correspond to the native equivalents.
    // ------------------------------------------------------------------------
    internal struct TraversalResult {
      /// <summary>
      /// Pointers into native arrays. Their lengths are not stored here.
      /// </summary>
      internal System.IntPtr _MajorArrayPtr;
      internal System.IntPtr _MinorArrayPtr;
      internal System.IntPtr _NumDigitsArrayPtr;
      internal System.IntPtr _OpacityArrayPtr;
      internal System.IntPtr _OctantMaskArrayPtr;
    }

    // ------------------------------------------------------------------------
    // ProtoRockStruct
    //
    // Higher Level struct accessed from Unity code which indexes a
    // ProtoRockStruct in the Native Cache.
    // ------------------------------------------------------------------------
    internal struct ProtoRockStruct {
      internal string _NodeKeyPath;
      /// <summary>
      /// Native pointer to the globe-from-mesh matrix. ProtoEntry._GlobeFromMesh is the managed
      /// copy as doubles.
      /// </summary>
      internal System.IntPtr _GlobeFromMesh;
      internal System.IntPtr _Meshes;
      internal int _NumMeshes;
      internal int _HowMuchMemoryUsed;
    }

    // ------------------------------------------------------------------------
    // ProtoRockStructMesh
    //
    // Higher Level ProtoRockStructMesh accessed from Unity code which
    // indexes a ProtoRockStructMesh in the Native Cache.
    // ------------------------------------------------------------------------
    internal struct ProtoRockStructMesh {
      /// <summary>
      /// Each pointer is paired with a following count field that gives its element count.
      /// </summary>
      internal System.IntPtr _VerticesPtr;
      internal System.IntPtr _OctantsPtr;
      internal int _NumVertices;
      internal System.IntPtr _NormalsPtr;
      internal System.IntPtr _TextureCoordinatesPtr;
      internal int _NumTextureCoordinates;
      internal System.IntPtr _IndicesPtr;
      internal int _NumIndices;
      internal System.IntPtr _TexturePtr;
      internal int _TextureSize;
      internal geo_globetrotter_proto_rocktree.Texture.Format _TextureFormat;
      internal int _TextureWidth;
      internal int _TextureHeight;
    }

    // ------------------------------------------------------------------------
    // ProtoEntry
    //
    // Managed Object Data Structure synonymous with ProtoRockStruct Data.
    // ------------------------------------------------------------------------
    internal struct ProtoEntry {
      internal string _Url;
      internal byte[] _ProtoData;
      internal double[] _GlobeFromMesh;
      internal ProtoRockStructMesh[] _Meshes;
      internal NodePath _NodePath;
      internal TimeSpan _BufferMarshallingTime;
      internal int _HowMuchMemoryUsed;
    }

    // ------------------------------------------------------------------------
    // GetAndFreeNativeArray
    // ------------------------------------------------------------------------
    internal static T[] GetAndFreeNativeArray<T>(
      System.IntPtr array, int length) {
      // Return a Managed Array of type T from a Native Array Ptr.
      var managedArrayCopy = new T[length];

      // Housekeeping.
      var savedArrayPtrCopy = array;

      // System.IntPtr.Size returns equivalent of C# size_t.  32-bit is 4 and
      // 64-bit is 8.
      if (System.IntPtr.Size == 4) {
        // Element stride is the marshalled size of T, so T must be a blittable-layout struct
        // matching the native element.
        var structSize = System.Runtime.InteropServices.Marshal.SizeOf(
            typeof(T));
        for (int i = 0; i < managedArrayCopy.Length; i++) {
          managedArrayCopy[i] = (T)Marshal.PtrToStructure(array, typeof(T));
          // Pointer arithmetic goes through Int32 on 32-bit processes, because ToInt64 arithmetic
          // would not fit a 4-byte IntPtr.
          array = new System.IntPtr(array.ToInt32() + structSize);
        }
      } else {
        var structSize = System.Runtime.InteropServices.Marshal.SizeOf(
            typeof(T));
        for (int i = 0; i < managedArrayCopy.Length; i++) {
          managedArrayCopy[i] = (T)Marshal.PtrToStructure(array, typeof(T));
          array = new System.IntPtr(array.ToInt64() + structSize);
        }
      }

      // The original pointer is freed after copying, so the native array must not be used again.
      // The returned managed array owns the data.
      Memory.FreeNativeMemory(savedArrayPtrCopy);

      // A length of zero gives an empty array, and the native pointer is still freed.
      return managedArrayCopy;
    }
  }
}
