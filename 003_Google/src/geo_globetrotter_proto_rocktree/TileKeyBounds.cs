/*
 * Maps a protocol buffer message of five optional unsigned integers onto a class that protobuf-net
 * reads and writes by field numbers 1 to 5, keeping unrecognised fields in an extension store.
 */
using System;
using ProtoBuf;

namespace geo_globetrotter_proto_rocktree {
  [global::System.Serializable, ProtoBuf.ProtoContract(Name = @"TileKeyBounds")]
  public class TileKeyBounds : ProtoBuf.IExtensible {
    private uint _level;
    private uint _min_row;
    private uint _min_column;
    private uint _max_row;
    private uint _max_column;
    /// <summary>
    /// Because the default is zero, protobuf-net skips writing a zero value, so a level of 0 and an
    /// absent level read back alike; TwosComplement writes the uint as a plain varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint level {
      get { return _level; }
      set { _level = value; }
    }
    /// <summary>
    /// Setters store any value as given; nothing relates min_row to max_row or the column pair.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"min_row", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint min_row {
      get { return _min_row; }
      set { _min_row = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"min_column", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint min_column {
      get { return _min_column; }
      set { _min_column = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"max_row", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint max_row {
      get { return _max_row; }
      set { _max_row = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"max_column", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint max_column {
      get { return _max_column; }
      set { _max_column = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net calls this to reach the extension store, which stays null until createIfMissing
    /// is true.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
      return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
