namespace geo_globetrotter_proto_rocktree {

  /// <summary>
  /// Wire contract for the key of a node: its octant path, one digit 0-7 a level.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NodeKey")]
  public class NodeKey : global::ProtoBuf.IExtensible
  {
    public NodeKey() {}

    private string _path = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"path", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string path
    {
      get { return _path; }
      set { _path = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
