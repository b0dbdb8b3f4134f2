using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.XR;

using CielaSpike;
using EUDKNativeBindings = Google.EUDK.EUDKNativeBindings;
using Logging = Google.EUDK.Logging;
using Assertions = Google.EUDK.Assertions;

using Google.EUDK;

namespace Google.EUDK
{
    /// <summary>
    /// This component uses Google Earth Unity Development Kit native library to
    /// render earth in user's <see cref="Camera"/> component attached in children.
    /// </summary>
    [AddComponentMenu("EUDK/Components/EUDKPlugin")]
    [RequireComponent(typeof(GeoTransform))]
    public class EUDKPlugin : MonoBehaviour
    {
        internal const string VERSION = "0.3.2.1";

#region User editable variables

        [TooltipAttribute("The EUDK native scale of the viewer.")]
        private float _viewerScale = 1.0f;

        /** The earth level of detail bias. */
        [Range (-3f, 1f)]
        [TooltipAttribute("The earth level of detail bias.")]
        public float _EarthLevelOfDetail;

        /** The material used to render textured objects. */
        [FormerlySerializedAs("_earthMaterial")]
        [TooltipAttribute("The material used to render textured objects.")]
        public Material _EarthMaterial;

        /**
         * This determines if the plugin application expresses positions with a Z or Y axis pointed
         * upward.
         *
         * This variable is meant for use only to the attached {@link GeoTransform}.
         * <i>Do not use this variable in this component or any other component!</i>
         */
        internal UpDirection _UpDirection;

        private int _maxEUDKNativeMemory = 1024;

        private string _khServerUrl = @"https://earth-tiles.example/rt/earth";
        
        // The default value of -1 means empty string, which is a valid value for set_epoch().
        private int _khServerEpoch = -1;

#endregion

#region Member variables

        /** The camera in user's scene to compute relative view. */
        private Camera _camera;

        /** The camera transform to access EUDK plugin frequently. */
        private Transform _cameraTransform;

        /** Current alt of GeoView.*/
        private double _currentAltitude;

        /** Current lat of GeoView.*/
        private double _currentLatitude;

        /** Current lon of GeoView.*/
        private double _currentLongitude;

        private static readonly double _Timestamp =
            EUDKNativeBindings.TimestampFromDateTime(DateTime.Now);

        private double _previousAltitude;

        // Previous earth level of detail bias
        private float _previousEarthLevelOfDetail;

        private double _previousLatitude;

        private double _previousLongitude;

        private double _previousTimestamp;

        // Previous UpDirection
        private UpDirection _previousUpDirection;
        
        private float _previousViewerScale;
        
        private Dictionary<NodePath, RockNode> _rockObjects;

        // Shared material property block for more efficient draws
        private MaterialPropertyBlock _materialPropertyBlock;

        // To enable (or disable) decodeProtoInUnity functionality
        private bool _decodeProtoInUnity;
        
        private bool _internalDecodeProtoInUnity;
        
        private int _internalMaxCacheSize;

        private static int _octantMaskShaderPropertyId = 0;

        private static object _protoTempStorageHandle = new object();

        private static Dictionary<NodePath, EUDKNativePluginData.ProtoEntry>
                _rockNodeAdditionDict =
                        new Dictionary<NodePath, EUDKNativePluginData.ProtoEntry>();

        private static HashSet<NodePath> _rockNodeRemovalSet = new HashSet<NodePath>();

        private static Dictionary<NodePath, int> _rockNodeExtraRemovalDict = new Dictionary<NodePath, int>();

        private static RelocationService _relocationService = null;

        // Keep the native callbacks alive while the native library holds their pointers.
        private static RockNodeRemoveCallbackDelegate _removeCallbackDelegate;

        private static RockNodeProtoCallbackDelegate _protoCallbackDelegate;

        private static RockNodeMeshCallbackDelegate _meshCallbackDelegate;
 
#endregion

#region Public properties and delegates

        /** The camera used for display. */
        public Camera Camera
        {
            get
            {
                return _camera;
            }
        }

        public static event Action IsInitialized
        {
            add
            {
                _IsInitialized -= value;
                _IsInitialized += value;
            }
            remove
            {
                _IsInitialized -= value;
            }
        }

        private static event Action _IsInitialized;

        /**
         * A matrix for expressing points given in plugin "Globe" coordinates
         * in the plugin's Unity world space.
         */
        internal static Matrix4x4d GlobeFromUnityWorld { get; private set; }

        /** The one instance of the plugin component. Can be less than ideal. */
        public static EUDKPlugin Instance { get; private set; }

        /** Set true when plugin is initialized. */
        public static bool PluginIsInitialized { get; private set; }

        /**
         * A matrix for transforming points given in the plugin's Unity world space
         * to plugin "Globe" coordinates.
         */
        internal static Matrix4x4d UnityWorldFromGlobe { get; private set; }

        internal static RelocationService RelocationService {
            get {
                return _relocationService;
            }
        }
#endregion

#region Unity functions
        [Conditional("DEVELOPMENT_BUILD")]
        private static void EudkLog(string message)
        {
            UnityEngine.Debug.LogWarningFormat("EUDK: {0}", message);
        }

        /**
         * Unity OnApplicationQuit function
         */
        private void OnApplicationQuit()
        {
            Logging.Log("EUDKPlugin.OnApplicationQuit", Logging.LogType.INFO);
            Stop();
        }

        /**
         * Unity Awake function
         */
        private void Awake()
        {
            // Note: This must be called before EUDKNativeBinding.InitPlugin();
            AnalyticsService.Initialize();

            if (Application.platform != RuntimePlatform.WindowsEditor
                && Application.platform != RuntimePlatform.WindowsPlayer)
            {
                EUDKNativeBindings.InitPlugin();
            }

            CoreService.Setup();

            RefreshCamera();

            if (XRSettings.enabled)
            {
                Assertions.RAssert(_camera.transform.parent != null,
                                    "In VR the camera must have a  parent transform.");
            }

            _materialPropertyBlock = new MaterialPropertyBlock();            
            _octantMaskShaderPropertyId = Shader.PropertyToID("_OctantMask");

            // We need a relocation service early enough to properly initialize
            // the submeshes.
            _relocationService = new RelocationService(this, _camera.transform);
        }

        private void RefreshCamera()
        {
            if (_camera == null)
            {
                Camera[] cam = gameObject.GetComponentsInChildren<Camera>();

                // Choose the first camera with "MainCamera" tag, as suggested by Unity team.
                foreach (Camera c in cam)
                {
                    if (c.tag == "MainCamera")
                    {
                        _camera = c;
                        break;
                    }
                }

                // If no "MainCamera" exists fall back to the first.
                if (_camera == null && cam.Length > 0) _camera = cam[0];

                Assertions.RAssert(_camera != null, String.Format("Add a camera to a child in the {0} hierarchy.", name));
            }

            if (_camera != null)
            {
                _cameraTransform = _camera.transform;
            }
        }

        /**
         * Unity Start function
         */
        private void Start()
        {
            Logging.Log(String.Format("EUDKPlugin.Start() is called."), Logging.LogType.INFO);

            GeoTransform geoTransform = GetComponent<GeoTransform>();
            Assertions.RAssert(geoTransform != null, "A GeoTransform is required for EUDKPlugin.cs");

            EUDKNativeBindings.GeoView geoView = new EUDKNativeBindings.GeoView();
            _currentLatitude = geoTransform.Latitude;
            _currentLongitude = geoTransform.Longitude;
            _currentAltitude = geoTransform.Altitude;
            geoView._GeoLocation._LatitudeDegrees = _currentLatitude;
            geoView._GeoLocation._LongitudeDegrees = _currentLongitude;
            geoView._GeoLocation._AltitudeMeters = _currentAltitude;

            geoView._AnchorPointInStartSpace = new EUDKNativeBindings.Point3d()
            {
                _X = 0.0,
                _Y = 0.0,
                _Z = 0.0
            };
            geoView._ViewerScale = _viewerScale;
            geoView._UpDirection = (int)_UpDirection;

            // Compute UnityWorldFromGlobe and GlobeFromUnityWorld here to avoid errors
            // when the app starts.
            UnityWorldFromGlobe = EUDKNativeBindings.ComputeUnityWorldFromGlobeTransform(geoView);
            GlobeFromUnityWorld = UnityWorldFromGlobe.inverse;
            
            _rockObjects = new Dictionary<NodePath, RockNode>();

            // Register callbacks
            RockNodeRemoveCallbackDelegate removeDel = RockNodeRemoveCallback;
            _removeCallbackDelegate = removeDel;
            EUDKNativeBindings.SetUnityRockNodeRemoveCallback(Marshal.GetFunctionPointerForDelegate(removeDel));

            // Create callback and allocate
            RockNodeProtoCallbackDelegate rockProtoDelegate = RockNodeProtoCallback;
            RockNodeMeshCallbackDelegate rockMeshDelegate = RockNodeMeshCallback;
            _protoCallbackDelegate = rockProtoDelegate;
            _meshCallbackDelegate = rockMeshDelegate;
            
            EUDKNativeBindings.SetUnityRockProtoCallback(
                    Marshal.GetFunctionPointerForDelegate(rockProtoDelegate));
            EUDKNativeBindings.SetUnityRockMeshCallback(
                    Marshal.GetFunctionPointerForDelegate(rockMeshDelegate));

            // When it is running in VR we will change the refresh rate.
            // For this consideration, the native EUDK library need to know
            // the display refresh rate of VR.
            float displayRefreshRate = 60.0f;
            if (XRDevice.isPresent)
            {
                displayRefreshRate = XRDevice.refreshRate;
            }

            // Start plug-in
            String url = _khServerUrl;
            int epoch = _khServerEpoch;
            EUDKNativeBindings.StartPlugin(_camera.pixelWidth,
                                           _camera.pixelHeight,
                                           displayRefreshRate,
                                           Application.temporaryCachePath,
                                           url,
                                           epoch);

            // Setup for plug-in
            UpdateFromPublicAttributes();

            // Set the initial cache size
            EUDKNativeBindings.SetMaxCacheSize(_maxEUDKNativeMemory);

            // Set the decode-in-unity status
            EUDKNativeBindings.SetDecodeProtoInUnityEnabled(_decodeProtoInUnity);

            PluginIsInitialized = true;
            Instance = this;
            if (_IsInitialized != null)
            {
                _IsInitialized();
            }
        }

        private void SetEUDKNativeMaxCacheSize(int value)
        {
            if (value != _internalMaxCacheSize)
            {
                _internalMaxCacheSize = value;
                if (PluginIsInitialized)
                {
                    EUDKNativeBindings.SetMaxCacheSize(_internalMaxCacheSize);
                }
            }
        }

        /**
         * Unity Update function
         */
        private void Update()
        {
            if (!PluginIsInitialized) return;

            // Subscribe decode-in-unity events
            if (_decodeProtoInUnity != _internalDecodeProtoInUnity) {
                _internalDecodeProtoInUnity = _decodeProtoInUnity;
                EUDKNativeBindings.SetDecodeProtoInUnityEnabled(_internalDecodeProtoInUnity);
            }
            
            // Sends the memory cache setting to the native. If newer flags are introduced
            // with the EUDK-plugin interface to do the same, the code should be replaced
            // with the calls to end like that.
            SetEUDKNativeMaxCacheSize(_maxEUDKNativeMemory);
            
            // Updates everything
            UpdateEUDKPlugin();
            
            // Free protoTemporaryStorage for next updates
            Dictionary<NodePath, EUDKNativePluginData.ProtoEntry>.ValueCollection addList;
            HashSet<NodePath> removeList;
            lock (_protoTempStorageHandle)
            {
                addList = _rockNodeAdditionDict.Values;
                _rockNodeAdditionDict =
                        new Dictionary<NodePath, EUDKNativePluginData.ProtoEntry>();

                removeList = _rockNodeRemovalSet;
                _rockNodeRemovalSet = new HashSet<NodePath>();
            }

            // Remove rocks that are no longer valid.
            RockNode rockNodeToRemove;
            // Removals go first so a removal meant for a node already in _rockObjects is used
            // before this frame's additions. A removal with no existing node is kept as a count in
            // _rockNodeExtraRemovalDict, so a later addition for the same path is cancelled
            // instead of built.
            foreach (NodePath nodePath in removeList)
            {
                if (_rockObjects.TryGetValue(nodePath, out rockNodeToRemove))
                {
                    // A node that was added more than once needs one removal for each addition.
                    // Each removal takes back one extra addition before the node itself is marked
                    // or destroyed.
                    if (rockNodeToRemove._ExtraAdditions > 0)
                    {
                         rockNodeToRemove._ExtraAdditions -= 1;
                    }
                    else if (rockNodeToRemove._Status == RockNode.RockNodeStatus.LOADING)
                    {
                        // The node is still being parsed by ParseAndAddRockNode. Marking it
                        // REMOVED lets that coroutine destroy it once parsing ends, instead of
                        // freeing objects the parser is still filling.
                        rockNodeToRemove._Status = RockNode.RockNodeStatus.REMOVED;
                    }
                    else if (rockNodeToRemove._Status == RockNode.RockNodeStatus.READY)
                    {
                        DestroyRockNodeGameObject(rockNodeToRemove);
                    }
                }
                else
                {
                    // This path has no node yet, so the removal came before its addition. Counting
                    // it means that, for example, two early removals cancel the next two additions
                    // of that path.
                    int n;
                    if (_rockNodeExtraRemovalDict.TryGetValue(nodePath, out n))
                    {
                        _rockNodeExtraRemovalDict[nodePath] = n + 1;
                    }
                    else
                    {
                        _rockNodeExtraRemovalDict.Add(nodePath, 1);
                    }
                }
            }

            // Now process added rocks that may or may not have been immediately deleted.
            foreach (EUDKNativePluginData.ProtoEntry entry in addList)
            {
                // Each pending extra removal cancels one addition. When the count reaches 1 the
                // entry is removed, so the dictionary holds only paths that still owe
                // cancellations.
                int extraRemovalValue;
                if (_rockNodeExtraRemovalDict.TryGetValue(
                        entry._NodePath, out extraRemovalValue))
                {
                    if (extraRemovalValue == 1)
                    {
                        _rockNodeExtraRemovalDict.Remove(
                                entry._NodePath);
                    }
                    else
                    {
                        _rockNodeExtraRemovalDict[entry._NodePath] =
                                extraRemovalValue - 1;
                    }
                }
                else
                {
                    StartCoroutine(ParseAndAddRockNode(entry));
                }
            }
        }

        private void DestroyRockNodeGameObject(RockNode rockNodeToRemove)
        {
            rockNodeToRemove.Dispose();
            _rockObjects.Remove(rockNodeToRemove._NodePath);
        }

        /// <summary>
        /// This runs on a native thread. A path still waiting to be added is simply dropped from
        /// the addition queue; otherwise the removal is queued for Update to apply.
        /// </summary>
        private static void RockNodeRemoveCallback(ref NodePath pathToRemove)
        {
            lock(_protoTempStorageHandle)
            {
                if (_rockNodeAdditionDict.ContainsKey(pathToRemove))
                {
                    _rockNodeAdditionDict.Remove(pathToRemove);
                }
                else
                {
                    _rockNodeRemovalSet.Add(pathToRemove);
                }
            }
        }

        /// <summary>
        /// This runs on a native thread. It copies the native structure into managed memory and
        /// frees each native block right after copying. _HowMuchMemoryUsed is reduced by the size
        /// of every freed block so the entry reports only the memory still held by the mesh data.
        /// </summary>
        private static void RockNodeMeshCallback(IntPtr rockprotoData, string nodeUrl,
            ref NodePath nodePath)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            EUDKNativePluginData.ProtoEntry entry =
                    new EUDKNativePluginData.ProtoEntry();
            entry._Url = nodeUrl;
            entry._NodePath = nodePath;
            EUDKNativePluginData.ProtoRockStruct rockData =
                    (EUDKNativePluginData.ProtoRockStruct)
                    Marshal.PtrToStructure(rockprotoData,
                    typeof(EUDKNativePluginData.ProtoRockStruct));
            entry._HowMuchMemoryUsed = rockData._HowMuchMemoryUsed;

            // Free ProtoStructure Memory
            Memory.FreeNativeMemory(rockprotoData);

            // Do Not Count the Remaining Memory
            entry._HowMuchMemoryUsed -=
                Marshal.SizeOf(typeof(EUDKNativePluginData.ProtoRockStruct));

            // GlobeFromMesh
            entry._GlobeFromMesh = new double[16];
            // The globe-from-mesh matrix is always 16 doubles. ParseAndAddRockNode reads it as
            // column-major.
            Marshal.Copy(rockData._GlobeFromMesh, entry._GlobeFromMesh, 0, 16);

            // Free GlobeFromMesh Pointer Memory
            Memory.FreeNativeMemory(rockData._GlobeFromMesh);

            // Do Not Count the Remaining Memory
            entry._HowMuchMemoryUsed -= Marshal.SizeOf(typeof(double)) * 16;
            
            // GetAndFreeNativeArray copies _NumMeshes elements and frees the native array. The
            // memory count then drops by that many element sizes.
            entry._Meshes = EUDKNativePluginData.GetAndFreeNativeArray
                    <EUDKNativePluginData.ProtoRockStructMesh>(
                            rockData._Meshes, rockData._NumMeshes);
                            
            // Do Not Count the Remaining Memory
            entry._HowMuchMemoryUsed -= Marshal.SizeOf(typeof(
                    EUDKNativePluginData.ProtoRockStructMesh)) * rockData._NumMeshes;

            AddNewRockNodeToProcess(entry);

            stopWatch.Stop();
            // The elapsed time is written after the entry is already queued, so Update may see the
            // entry before this field is set.
            entry._BufferMarshallingTime = stopWatch.Elapsed;
        }
        
        /// <summary>
        /// The protobuf bytes are copied into a managed array before returning, since rockprotoData
        /// is valid only for the length of the native call.
        /// </summary>
        private static void RockNodeProtoCallback(IntPtr rockprotoData, Int32 dataSizeInBytes,
                String nodeUrl, ref NodePath nodePath)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            EUDKNativePluginData.ProtoEntry entry =
                    new EUDKNativePluginData.ProtoEntry();
            entry._Url = nodeUrl;
            entry._NodePath = nodePath;
            entry._ProtoData = new byte[dataSizeInBytes];
            Marshal.Copy(rockprotoData, entry._ProtoData, 0, dataSizeInBytes);
            AddNewRockNodeToProcess(entry);
            stopWatch.Stop();
            entry._BufferMarshallingTime = stopWatch.Elapsed;
        }
        
        /// <summary>
        /// A pending removal for the same path cancels this addition instead of queueing it. An
        /// entry for a path already queued for addition replaces the queued one.
        /// </summary>
        private static void AddNewRockNodeToProcess(EUDKNativePluginData.ProtoEntry entry)
        {
            lock(_protoTempStorageHandle)
            {
                if (_rockNodeRemovalSet.Contains(entry._NodePath))
                {
                    _rockNodeRemovalSet.Remove(entry._NodePath);
                }
                else
                {
                    _rockNodeAdditionDict[entry._NodePath] = entry;
                }
            }
        }
        
        private static string StringFromMatrix3x4(float []matrix)
        {
            return "[ " + matrix[0] + ", " + matrix[1] + ", " + matrix[2] + ", "
                 + matrix[3] + ";\n  " + matrix[4] + ", " + matrix[5] + ", " + matrix[6] + ", "
                 + matrix[7] + ";\n  " + matrix[8] + ", " + matrix[9] + ", " + matrix[10]
                 + ", " + matrix[11] + " ]";
        }
        
        private static void WriteToDebugLog(string str)
        {
            UnityEngine.Debug.Log(str);
        }

        /**
         * Unity LateUpdate function
         *
         * Perform clean-up after rendering at the end of the frame.
         */
        private void LateUpdate ()
        {
            IntPtr intPtr = System.IntPtr.Zero;
            // The native side allocates the result struct and its arrays. Every pointer, including
            // the unused opacity array, is freed below after copying, so each must be freed
            // exactly once per frame.
            Int32 numDigits = EUDKNativeBindings.GetTraversalResult(out intPtr);
            EUDKNativePluginData.TraversalResult traversalResultInfo =
                    (EUDKNativePluginData.TraversalResult)
                    System.Runtime.InteropServices.Marshal.PtrToStructure(intPtr,
                    typeof(EUDKNativePluginData.TraversalResult));
            Memory.FreeNativeMemory(intPtr);

            // will consider opacity later
            Int64 []major = new long [numDigits];
            Int64 []minor = new long [numDigits];
            Int32 []digit = new int [numDigits];
            byte []octantMask = new byte [numDigits];
            Marshal.Copy(traversalResultInfo._MajorArrayPtr, major, 0, numDigits);
            Marshal.Copy(traversalResultInfo._MinorArrayPtr, minor, 0, numDigits);
            Marshal.Copy(traversalResultInfo._NumDigitsArrayPtr, digit, 0, numDigits);
            Marshal.Copy(traversalResultInfo._OctantMaskArrayPtr, octantMask, 0, numDigits);
            Memory.FreeNativeMemory(traversalResultInfo._MajorArrayPtr);
            Memory.FreeNativeMemory(traversalResultInfo._MinorArrayPtr);
            Memory.FreeNativeMemory(traversalResultInfo._NumDigitsArrayPtr);
            Memory.FreeNativeMemory(traversalResultInfo._OpacityArrayPtr);
            Memory.FreeNativeMemory(traversalResultInfo._OctantMaskArrayPtr);
            Dictionary<NodePath, OctantMask> nodePathToOctantMask =
                    new Dictionary<NodePath, OctantMask>(numDigits);
            // A NodePath is rebuilt from its major and minor parts plus its digit count, matching
            // the keys in _rockObjects. Add throws on a duplicate path.
            for (int i = 0; i < numDigits; ++i)
            {
                nodePathToOctantMask.Add(
                    new NodePath((UInt64)major[i], (UInt64)minor[i], digit[i]),
                    (OctantMask)octantMask[i]);
            }

            // The following changes will be removed when rendering is done per rock instead of
            // per mesh.
            if (numDigits > 0)
            {
                bool isVisible;
                OctantMask payload;
                foreach (KeyValuePair<NodePath, RockNode> entry in _rockObjects)
                {
                    // Only READY nodes have renderers and a game object. Nodes still loading are
                    // skipped.
                    if (entry.Value._Status == RockNode.RockNodeStatus.READY)
                    {
                        if(nodePathToOctantMask.TryGetValue(entry.Key, out payload))
                        {
                            isVisible = true;
                            foreach (MeshRenderer renderer in entry.Value._Renderers)
                            {
                                // The shared property block is read from each renderer first so
                                // other properties already on that renderer are kept. Only
                                // _OctantMask is overwritten.
                                renderer.GetPropertyBlock(_materialPropertyBlock);
                                _materialPropertyBlock.SetFloat(
                                    _octantMaskShaderPropertyId, (float)(byte)payload);
                                renderer.SetPropertyBlock(_materialPropertyBlock);
                            }
                        }
                        else
                        {
                            // This quad is not in the latest batch of quads to show.
                            isVisible = false;
                        }
                        
                        entry.Value._GameObject.SetActive(isVisible);
                    }
                }
            }
        }

        /**
         * Unity OnDestroy function
         */
        private void OnDestroy()
        {
            Stop();
        }
#endregion

#region Public and internal functions
        /**
         * Stop EUDK plugin
         */
        internal void Stop()
        {
            // Stop runs from both OnApplicationQuit and OnDestroy. This flag makes the second call
            // do nothing.
            if (PluginIsInitialized)
            {
                PluginIsInitialized = false;

                // End the relocation service early so as not to do unnecessary work on rock node
                // disposal.
                _relocationService.Destroy();
                _relocationService = null;
                // The values are copied to an array because DestroyRockNodeGameObject removes
                // entries from _rockObjects during the loop.
                RockNode[] loadedRockNodes = _rockObjects.Values.ToArray();
                foreach (RockNode node in loadedRockNodes)
                {
                    DestroyRockNodeGameObject(node);
                }

                CoreService.Cleanup();

                // Unregister callback before stopping the plugin
                EUDKNativeBindings.SetUnityDebugOutputFunc(IntPtr.Zero);
                EUDKNativeBindings.SetUnityRockProtoCallback(IntPtr.Zero);
                EUDKNativeBindings.SetUnityRockMeshCallback(IntPtr.Zero);
                EUDKNativeBindings.StopPlugin();
                Instance = null;
            }
        }

        /// <summary>
        /// This changes the geographic origin of Unity world space and returns the new
        /// UnityWorldFromGlobe matrix. The native GeoView is updated only if a value actually
        /// changed.
        /// </summary>
        internal Matrix4x4d SetUnityWorldSpaceLla(double latitude, double longitude,
            double altitude)
        {
            _currentLatitude = latitude;
            _currentLongitude = longitude;
            _currentAltitude = altitude;
            UpdateFromPublicAttributes();
            return UnityWorldFromGlobe;
        }
#endregion

        // This routine creates the rock node's object. A 1-frame delay is added
        // between invocations to avoid frame drop.
        private IEnumerator ParseAndAddRockNode(EUDKNativePluginData.ProtoEntry entry)
        {
            RockNode rockNode;
            // A path that already exists is not parsed again. A REMOVED node that is still loading
            // is revived, and any other node counts the new addition in _ExtraAdditions, so
            // removals and additions stay balanced.
            if (_rockObjects.TryGetValue(entry._NodePath, out rockNode))
            {
                if (rockNode._Status == RockNode.RockNodeStatus.REMOVED)
                {
                    rockNode._Status = RockNode.RockNodeStatus.LOADING;
                }
                else
                {
                    ++rockNode._ExtraAdditions;
                }

                yield break;
            }

            rockNode = new RockNode(entry._NodePath);
            // The node is registered before parsing starts, so a removal that arrives while
            // parsing marks it REMOVED instead of being counted as an extra removal.
            _rockObjects.Add(entry._NodePath, rockNode);

            RockProtoParser.DecodeContainer decodeContainer =
                    new RockProtoParser.DecodeContainer();
            decodeContainer._NodePath = entry._NodePath;
            // Parsing runs on a worker thread. The main thread waits on the task, so Populate and
            // all transform writes below happen on the Unity thread.
            Task task;
            
            if (_decodeProtoInUnity)
            {
                MemoryStream protoStream =
                        new MemoryStream(entry._ProtoData);
                this.StartCoroutineAsync(RockProtoParser.ParseAsyncProto(
                        protoStream,
                        decodeContainer,
                        _EarthMaterial), out task);
            }
            else
            {
                decodeContainer._GlobeFromMesh =
                        Matrix4x4d.CreateFromColumnMajor(entry._GlobeFromMesh);
                this.StartCoroutineAsync(RockProtoParser.ParseAsync(
                        decodeContainer,
                        _EarthMaterial,
                        entry._Meshes,
                        entry._NodePath.ToString(),
                        entry._HowMuchMemoryUsed), out task);
            }
                            
            yield return StartCoroutine(task.Wait());
                
            rockNode.Populate(decodeContainer._Node);

            // A removal arrived while parsing. The node is populated first so that Dispose frees
            // the created objects.
            if (rockNode._Status == RockNode.RockNodeStatus.REMOVED)
            {
                DestroyRockNodeGameObject(rockNode);
            }
            else
            {
                rockNode._GameObject.name = entry._Url;

                Matrix4x4d rockWorldTransform =
                        EUDKPlugin.UnityWorldFromGlobe
                        * decodeContainer._GlobeFromMesh;
                Matrix4x4d rockWorldTransformUnityScale =
                        rockWorldTransform;
                // The third column is negated to change the globe's handedness into Unity's
                // left-handed axes before reading rotation and scale.
                rockWorldTransformUnityScale.SetColumn(2,
                        -rockWorldTransformUnityScale.GetColumn(2));

                rockNode._Transform.position =
                        (Vector3)(Vector3d)rockWorldTransformUnityScale.GetColumn(3);

                    Matrix4x4 unityMatrix =
                        rockWorldTransformUnityScale.ToMatrix4x4();
                rockNode._Transform.rotation =
                    unityMatrix.GetRotation();
                // Scale per axis is the length of each basis column. The rotation above is read
                // from the same flipped matrix.
                rockNode._Transform.localScale = (Vector3)new Vector3d(
                        rockWorldTransformUnityScale.GetColumn(0).magnitude,
                        rockWorldTransformUnityScale.GetColumn(1).magnitude,
                        rockWorldTransformUnityScale.GetColumn(2).magnitude);

                rockNode._Status = RockNode.RockNodeStatus.READY;

                // set rock to ready
                _rockObjects[entry._NodePath] = rockNode;
                
                // Relocation is registered only for nodes that stay alive. Stop sets
                // _relocationService to null, but that runs only after PluginIsInitialized becomes
                // false.
                _relocationService.AddRocknodeRoot(rockNode._Transform,
                        decodeContainer._GlobeFromMesh);

                // notify core native plugin the that rock node's game object has been created
                EUDKNativeBindings.OnGameObjectCreated(ref entry._NodePath);
            }
        }
        
        private void UpdateFromPublicAttributes()
        {
            // _Timestamp is fixed when the class loads, so this sends the time once, on the first
            // call.
            if (_Timestamp != _previousTimestamp)
            {
                EUDKNativeBindings.SetDateAndTime(_Timestamp);
                _previousTimestamp = _Timestamp;
            }

            if (_EarthLevelOfDetail != _previousEarthLevelOfDetail)
            {
                EUDKNativeBindings.SetEarthLevelOfDetailBias(_EarthLevelOfDetail);
                _previousEarthLevelOfDetail = _EarthLevelOfDetail;
            }

            // These are exact comparisons. Any change in location, scale or up direction resends
            // the GeoView and recomputes both matrices, so GlobeFromUnityWorld always stays the
            // inverse of UnityWorldFromGlobe.
            bool geoViewChanged = _currentLatitude != _previousLatitude
                    || _currentLongitude != _previousLongitude
                    || _currentAltitude != _previousAltitude
                    || _viewerScale != _previousViewerScale
                    || _UpDirection != _previousUpDirection;
            if (geoViewChanged)
            {
                // Store updated property values.
                _previousLatitude = _currentLatitude;
                _previousLongitude = _currentLongitude;
                _previousAltitude = _currentAltitude;
                _previousViewerScale = _viewerScale;
                _previousUpDirection = _UpDirection;
                
                // Update EUDK globe rotation to match Unity globe rotation.
                EUDKNativeBindings.GeoView geoView = new EUDKNativeBindings.GeoView();
                geoView._GeoLocation._LatitudeDegrees = _currentLatitude;
                geoView._GeoLocation._LongitudeDegrees = _currentLongitude;
                geoView._GeoLocation._AltitudeMeters = _currentAltitude;
                geoView._AnchorPointInStartSpace = new EUDKNativeBindings.Point3d()
                {
                    _X = 0.0,
                    _Y = 0.0,
                    _Z = 0.0
                };
                geoView._ViewerScale = _viewerScale;
                geoView._UpDirection = (int)_UpDirection;
                EUDKNativeBindings.SetGeoView(ref geoView);
                
                // Recompute matrices for geoView change.
                UnityWorldFromGlobe =
                        EUDKNativeBindings.ComputeUnityWorldFromGlobeTransform(geoView);
                GlobeFromUnityWorld = UnityWorldFromGlobe.inverse;
            }
        }
        
        private void UpdateEUDKPlugin()
        {
            UpdateFromPublicAttributes();

            // Report EUDK allowable clip planes in Unity head space.
            float lossyScaleX = _cameraTransform.lossyScale.x;

            // The near plane scales with the camera and never goes below 1 cm. For example, lossy
            // scale 0.05 gives max(0.01, 0.005) = 0.01, and scale 2 gives 0.2. The required far
            // plane is 15 times the scale, which is 30 at scale 2.
            float minClipDistanceInMeters = Mathf.Max(0.01f, 0.1f * lossyScaleX);
            EUDKNativeBindings.SetAllowedClipPlanesInHeadSpace(
                    minClipDistanceInMeters, Mathf.Infinity);
            EUDKNativeBindings.SetRequiredClipPlanesInHeadSpace(
                    minClipDistanceInMeters, 15f * lossyScaleX);

            // Then compute corresponding Unity clip planes nearClip, farClip in Unity eye space.
            float nearClip = 0.0f;
            float farClip = 0.0f;
            EUDKNativeBindings.GetClipPlanesInEyeSpace(ref nearClip, ref farClip);
            // The planes are applied only when far is greater than near. Otherwise the camera
            // keeps its previous planes.
            if (farClip > nearClip)
            {
                _camera.nearClipPlane = nearClip;
                _camera.farClipPlane = farClip;
            }
            else
            {
                Logging.Log(String.Format("Invalid clip planes: near = {0}, far = {1}.",
                        nearClip, farClip), Logging.LogType.WARNING);
            }

            // Compute camera's local to world transform without scaling
            Matrix4x4 unityMatrix = _camera.transform.localToWorldMatrix;
            // The camera's lossy scale is removed so the native side gets rotation and translation
            // only.
            unityMatrix *= Matrix4x4.Scale(_camera.transform.lossyScale).inverse;

            // Flip the sign of the third row and third column.
            unityMatrix.SetRow(2, -unityMatrix.GetRow(2) );
            unityMatrix.SetColumn(2, -unityMatrix.GetColumn(2));

            // These are 3x4 row-major eye-from-head transforms, with translation in elements 3, 7
            // and 11. They stay identity outside VR.
            float [] left = { 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f, 0.0f };
            float [] right = { 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f, 0.0f, 0.0f, 0.0f, 0.0f, 1f, 0.0f };
            // The field of view sent to the native side is never less than 90 degrees.
            float fov = Mathf.Max(90f, _camera.fieldOfView);

            if (XRSettings.enabled)
            {
                // Eye offsets are taken relative to the head and scaled by the camera's lossy
                // scale, so stereo separation matches the scaled world.
                Vector3 leftEyeOrigin = InputTracking.GetLocalPosition(XRNode.LeftEye)
                        - InputTracking.GetLocalPosition(XRNode.Head);
                Vector3 rightEyeOrigin = InputTracking.GetLocalPosition(XRNode.RightEye)
                        - InputTracking.GetLocalPosition(XRNode.Head);
                Vector3 scale = _camera.transform.lossyScale;
                leftEyeOrigin.Scale(scale);
                rightEyeOrigin.Scale(scale);

                // Row 3 op col 4, basically setting h-negation of zposition
                left[3] = leftEyeOrigin.x;
                left[7] = leftEyeOrigin.y;
                // Z is negated for the same handedness change as the camera matrix.
                left[11] = -leftEyeOrigin.z;                

                right[3] = rightEyeOrigin.x;
                right[7] = rightEyeOrigin.y;
                right[11] = -rightEyeOrigin.z;

                EUDKNativeBindings.UpdateFromUnity(unityMatrix.ToRowMajorFloatArray(),
                    XRSettings.eyeTextureWidth,
                    XRSettings.eyeTextureHeight,
                    left,
                    right,
                    fov,
                    (float)XRSettings.eyeTextureWidth / (float)XRSettings.eyeTextureHeight);
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // When we are running from the Unity editor, using the gameview camera, then there
                // is no relationship between the gameview and the camera we are modifying. The only
                // thing we want from the gameview is the correct information about the aspect
                // ratio.
                //
                // We cannot use Camera.pixelWidth here because it is always the same as
                // Screen.width.
                EUDKNativeBindings.UpdateFromUnity(unityMatrix.ToRowMajorFloatArray(),
                    Screen.width,
                    Screen.height,
                    left,
                    right,
                    fov,
                    (float)Screen.width / (float)Screen.height);
            }
            else
            {
                EUDKNativeBindings.UpdateFromUnity(unityMatrix.ToRowMajorFloatArray(),
                    _camera.pixelWidth,
                    _camera.pixelHeight,
                    left,
                    right,
                    fov,
                    (float)_camera.pixelWidth / (float)_camera.pixelHeight);
            }
        }
    }
}
