namespace geo_globetrotter_proto_rocktree {

  /// <summary>
  /// Wire contract for the metadata of a node. No field of it is read here; the fields met on the
  /// wire are kept as unknown fields and written back out.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NodeMetadata")]
  public class NodeMetadata : global::ProtoBuf.IExtensible
  {
    public NodeMetadata() {}

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
