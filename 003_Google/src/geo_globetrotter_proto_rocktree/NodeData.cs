/*
 * Maps the rock-tree node message for protobuf-net, with each property tagged by its field number.
 * The two repeated fields are read-only lists that are filled in place, and the two optional
 * fields stay null when they are absent from the wire.
 */
namespace geo_globetrotter_proto_rocktree {

  /// <summary>
  /// Wire contract for one node (tile) of the globe: its meshes, the column-major 4 x 4 transform
  /// from mesh to globe coordinates, its key, and the table of normals its meshes index into.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NodeData")]
  public class NodeData : global::ProtoBuf.IExtensible
  {
    public NodeData() {}

    /// <summary>
    /// There is no setter, so protobuf-net adds decoded values to this existing list. Field 1 is
    /// packed, so all the doubles arrive in one length-delimited run.
    /// </summary>
    private readonly global::System.Collections.Generic.List<double> _matrix_globe_from_mesh = new global::System.Collections.Generic.List<double>();
    [global::ProtoBuf.ProtoMember(1, Name=@"matrix_globe_from_mesh", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
    public global::System.Collections.Generic.List<double> matrix_globe_from_mesh
    {
      get { return _matrix_globe_from_mesh; }
    }

    private readonly global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Mesh> _meshes = new global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Mesh>();
    [global::ProtoBuf.ProtoMember(2, Name=@"meshes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Mesh> meshes
    {
      get { return _meshes; }
    }

    /// <summary>
    /// Null unless field 3 is present, as the DefaultValue(null) attribute also declares.
    /// </summary>
    private geo_globetrotter_proto_rocktree.NodeKey _node_key;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"node_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public geo_globetrotter_proto_rocktree.NodeKey node_key
    {
      get { return _node_key; }
      set { _node_key = value; }
    }

    /// <summary>
    /// Null unless field 4 is present. It holds the raw bytes of the table, exactly as they were
    /// sent.
    /// </summary>
    private byte[] _normal_table;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"normal_table", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] normal_table
    {
      get { return _normal_table; }
      set { _normal_table = value; }
    }

    /// <summary>
    /// Holds the fields this contract does not declare. GetExtensionObject creates it only when
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
