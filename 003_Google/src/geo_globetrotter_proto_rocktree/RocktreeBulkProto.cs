namespace geo_globetrotter_proto_rocktree {

  /// <summary>
  /// One mesh as raw byte buffers plus a Texture list and a packed float list. The serializer
  /// copies each byte field verbatim, and decoding the bytes inside is left to the code that
  /// consumes the mesh.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Mesh")]
  public class Mesh : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net uses this parameterless constructor to create the instance before it assigns
    /// decoded fields, which is also when the field initializers below take effect.
    /// </summary>
    public Mesh() {}

    /// <summary>
    /// Values 0 to 8 name layers, and NUM_LAYERS is 9, one past the last, so it counts the layers
    /// rather than naming one.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Layer")]
    public enum Layer
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"OVERGROUND", Value=0)]
      OVERGROUND = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TERRAIN_BELOW_WATER", Value=1)]
      TERRAIN_BELOW_WATER = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TERRAIN_ABOVE_WATER", Value=2)]
      TERRAIN_ABOVE_WATER = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TERRAIN_HIDDEN", Value=3)]
      TERRAIN_HIDDEN = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WATER", Value=4)]
      WATER = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WATER_SKIRTS", Value=5)]
      WATER_SKIRTS = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WATER_SKIRTS_INVERTED", Value=6)]
      WATER_SKIRTS_INVERTED = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"OVERLAY_SURFACE", Value=7)]
      OVERLAY_SURFACE = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"OVERLAY_SURFACE_SKIRTS", Value=8)]
      OVERLAY_SURFACE_SKIRTS = 8,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NUM_LAYERS", Value=9)]
      NUM_LAYERS = 9
    }
  
    /// <summary>
    /// Each value is the OR of 1 &lt;&lt; n over Layer values n. For example, 7 is bits 0 to 2
    /// (OVERGROUND, TERRAIN_BELOW_WATER, TERRAIN_ABOVE_WATER), 28 is bits 2 to 4, 14 is bits 1 to
    /// 3, 112 is bits 4 to 6 and 384 is bits 7 and 8. With nine layers, every such mask fits below
    /// 512.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"LayerMask")]
    public enum LayerMask
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"TERRAIN_WITH_OVERGROUND", Value=7)]
      TERRAIN_WITH_OVERGROUND = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TERRAIN_WITH_WATER", Value=28)]
      TERRAIN_WITH_WATER = 28,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TERRAIN_WITHOUT_WATER", Value=14)]
      TERRAIN_WITHOUT_WATER = 14,
            
      [global::ProtoBuf.ProtoEnum(Name=@"OVERLAY_WITH_SKIRTS", Value=384)]
      OVERLAY_WITH_SKIRTS = 384,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WATER_WITH_SKIRTS", Value=112)]
      WATER_WITH_SKIRTS = 112
    }
  
    /// <summary>
    /// With no initializer and DefaultValue(null), a message that lacks this field leaves the
    /// property null. Readers must test each byte field for null before indexing it.
    /// </summary>
    private byte[] _vertices;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"vertices", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] vertices
    {
      get { return _vertices; }
      set { _vertices = value; }
    }

    private byte[] _vertex_alphas;
    /// <summary>
    /// The tag number, not declaration order, identifies a field on the wire, which is why tag 9
    /// can sit second. Renumbering any tag breaks reading of data written with the old number.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"vertex_alphas", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] vertex_alphas
    {
      get { return _vertex_alphas; }
      set { _vertex_alphas = value; }
    }

    private byte[] _texture_coords;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"texture_coords", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] texture_coords
    {
      get { return _texture_coords; }
      set { _texture_coords = value; }
    }

    private byte[] _indices;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"indices", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] indices
    {
      get { return _indices; }
      set { _indices = value; }
    }

    private byte[] _octant_ranges;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"octant_ranges", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] octant_ranges
    {
      get { return _octant_ranges; }
      set { _octant_ranges = value; }
    }

    private byte[] _layer_counts;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"layer_counts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] layer_counts
    {
      get { return _layer_counts; }
      set { _layer_counts = value; }
    }

    /// <summary>
    /// This is a repeated field with no setter: protobuf-net adds each decoded Texture to this
    /// existing list. Deserializing into an instance that already holds items therefore appends to
    /// them instead of replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::geo_globetrotter_proto_rocktree.Texture> _texture = new global::System.Collections.Generic.List<global::geo_globetrotter_proto_rocktree.Texture>();
    [global::ProtoBuf.ProtoMember(6, Name=@"texture", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::geo_globetrotter_proto_rocktree.Texture> texture
    {
      get { return _texture; }
    }

    /// <summary>
    /// texture_coordinates (tag 7) and texture_coords (tag 2) are separate fields. A message may
    /// carry either, both or neither, and each is independently null when absent.
    /// </summary>
    private byte[] _texture_coordinates;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"texture_coordinates", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] texture_coordinates
    {
      get { return _texture_coordinates; }
      set { _texture_coordinates = value; }
    }

    /// <summary>
    /// Packed with FixedSize, the floats are written as one length-delimited block of 4-byte
    /// values, so four floats take a 16-byte payload after the key and length. An empty list writes
    /// nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<float> _uv_offset_and_scale = new global::System.Collections.Generic.List<float>();
    [global::ProtoBuf.ProtoMember(10, Name=@"uv_offset_and_scale", DataFormat = global::ProtoBuf.DataFormat.FixedSize, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
    public global::System.Collections.Generic.List<float> uv_offset_and_scale
    {
      get { return _uv_offset_and_scale; }
    }

    private byte[] _layer_and_octant_counts;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"layer_and_octant_counts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] layer_and_octant_counts
    {
      get { return _layer_and_octant_counts; }
      set { _layer_and_octant_counts = value; }
    }

    private byte[] _normals;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"normals", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] normals
    {
      get { return _normals; }
      set { _normals = value; }
    }

    /// <summary>
    /// Tag 16 needs a two-byte field key, because (16 &lt;&lt; 3) | 2 is 130, which is over 127.
    /// Tags 1 to 15 fit in one byte.
    /// </summary>
    private byte[] _normals_dev;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"normals_dev", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] normals_dev
    {
      get { return _normals_dev; }
      set { _normals_dev = value; }
    }

    /// <summary>
    /// TwosComplement writes the uint as a plain varint. With IsRequired false and DefaultValue 0,
    /// a mesh_id of 0 is left out on write and reads back as 0 when absent, so an explicit 0 and a
    /// missing id cannot be told apart.
    /// </summary>
    private uint _mesh_id = default(uint);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"mesh_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint mesh_id
    {
      get { return _mesh_id; }
      set { _mesh_id = value; }
    }

    private byte[] _skirt_flags;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"skirt_flags", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] skirt_flags
    {
      get { return _skirt_flags; }
      set { _skirt_flags = value; }
    }

    /// <summary>
    /// Holds the fields whose tags this class does not declare. Extensible.GetExtensionObject
    /// creates it on first use only when createIfMissing is true, so it stays null for messages
    /// with no unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Because this is an explicit interface implementation, it can only be reached through an
    /// IExtensible reference, which is how the serializer calls it.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// One texture: a list of byte payloads with a format, size, view direction, mesh_id and an
  /// optional QualityMeasurements message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Texture")]
  public class Texture : global::ProtoBuf.IExtensible
  {
    public Texture() {}

    /// <summary>
    /// Each entry is one length-delimited occurrence of tag 1, kept in the order read. The list
    /// appends on deserialize like the lists in Mesh.
    /// </summary>
    private readonly global::System.Collections.Generic.List<byte[]> _data = new global::System.Collections.Generic.List<byte[]>();
    [global::ProtoBuf.ProtoMember(1, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<byte[]> data
    {
      get { return _data; }
    }

    /// <summary>
    /// No member has value 0, so default(Format) would be an undefined value. The field below is
    /// therefore initialized to JPG explicitly.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Format")]
    public enum Format
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"JPG", Value=1)]
      JPG = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"DXT1", Value=2)]
      DXT1 = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ETC1", Value=3)]
      ETC1 = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"PVRTC2", Value=4)]
      PVRTC2 = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"PVRTC4", Value=5)]
      PVRTC4 = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CRN_DXT1", Value=6)]
      CRN_DXT1 = 6
    }
  
    /// <summary>
    /// The initializer and DefaultValue must stay equal. JPG is not written on save, and a missing
    /// format field reads back as the initializer. If the two differed, an omitted JPG would come
    /// back as something else.
    /// </summary>
    private geo_globetrotter_proto_rocktree.Texture.Format _format = geo_globetrotter_proto_rocktree.Texture.Format.JPG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"format", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(geo_globetrotter_proto_rocktree.Texture.Format.JPG)]
    public geo_globetrotter_proto_rocktree.Texture.Format format
    {
      get { return _format; }
      set { _format = value; }
    }

    /// <summary>
    /// The same rule applies with 256: a width of 256 is omitted on write and an absent width reads
    /// back as 256. A width of 0 differs from the default, so it is written explicitly.
    /// </summary>
    private uint _width = (uint)256;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((uint)256)]
    public uint width
    {
      get { return _width; }
      set { _width = value; }
    }

    private uint _height = (uint)256;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((uint)256)]
    public uint height
    {
      get { return _height; }
      set { _height = value; }
    }

    /// <summary>
    /// ANY is 0, which is both the enum's zero value and the default for view_direction, so an
    /// unset direction is omitted on write.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ViewDirection")]
    public enum ViewDirection
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"ANY", Value=0)]
      ANY = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NADIR", Value=1)]
      NADIR = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NORTH_45", Value=2)]
      NORTH_45 = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"EAST_45", Value=3)]
      EAST_45 = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SOUTH_45", Value=4)]
      SOUTH_45 = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WEST_45", Value=5)]
      WEST_45 = 5
    }
  
    private geo_globetrotter_proto_rocktree.Texture.ViewDirection _view_direction = geo_globetrotter_proto_rocktree.Texture.ViewDirection.ANY;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"view_direction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(geo_globetrotter_proto_rocktree.Texture.ViewDirection.ANY)]
    public geo_globetrotter_proto_rocktree.Texture.ViewDirection view_direction
    {
      get { return _view_direction; }
      set { _view_direction = value; }
    }

    private uint _mesh_id = default(uint);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"mesh_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint mesh_id
    {
      get { return _mesh_id; }
      set { _mesh_id = value; }
    }

    /// <summary>
    /// This is a nested message: it stays null when the field is absent and is written only when
    /// non-null.
    /// </summary>
    private geo_globetrotter_proto_rocktree.QualityMeasurements _measurement_data;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"measurement_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public geo_globetrotter_proto_rocktree.QualityMeasurements measurement_data
    {
      get { return _measurement_data; }
      set { _measurement_data = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Holds a single double. A psnr of 0 equals the default and is not written.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QualityMeasurements")]
  public class QualityMeasurements : global::ProtoBuf.IExtensible
  {
    public QualityMeasurements() {}

    private double _psnr = default(double);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"psnr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double psnr
    {
      get { return _psnr; }
      set { _psnr = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Groups textures for one NodeKey with a list of TransformInfo entries and a packed float list.
  /// All three repeated fields append on read.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TextureData")]
  public class TextureData : global::ProtoBuf.IExtensible
  {
    public TextureData() {}

    private geo_globetrotter_proto_rocktree.NodeKey _node_key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"node_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public geo_globetrotter_proto_rocktree.NodeKey node_key
    {
      get { return _node_key; }
      set { _node_key = value; }
    }

    private readonly global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Texture> _textures = new global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Texture>();
    [global::ProtoBuf.ProtoMember(2, Name=@"textures", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Texture> textures
    {
      get { return _textures; }
    }

    private readonly global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.TextureData.TransformInfo> _transform_info = new global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.TextureData.TransformInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"transform_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.TextureData.TransformInfo> transform_info
    {
      get { return _transform_info; }
    }

    /// <summary>
    /// Packed FixedSize floats like uv_offset_and_scale, so three values take a 12-byte payload.
    /// </summary>
    private readonly global::System.Collections.Generic.List<float> _projection_origin = new global::System.Collections.Generic.List<float>();
    [global::ProtoBuf.ProtoMember(4, Name=@"projection_origin", DataFormat = global::ProtoBuf.DataFormat.FixedSize, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
    public global::System.Collections.Generic.List<float> projection_origin
    {
      get { return _projection_origin; }
    }

    /// <summary>
    /// Nesting inside TextureData only scopes the C# name. On the wire, it is the message written
    /// under TextureData tag 3.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TransformInfo")]
    public class TransformInfo : global::ProtoBuf.IExtensible
    {
      public TransformInfo() {}

      private byte[] _transform_table;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"transform_table", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public byte[] transform_table
      {
        get { return _transform_table; }
        set { _transform_table = value; }
      }

      private byte[] _vertex_transform_map;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"vertex_transform_map", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public byte[] vertex_transform_map
      {
        get { return _vertex_transform_map; }
        set { _vertex_transform_map = value; }
      }

      /// <summary>
      /// varint uint, omitted when 0, as with the mesh_id fields on Mesh and Texture.
      /// </summary>
      private uint _mesh_id = default(uint);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mesh_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint mesh_id
      {
        get { return _mesh_id; }
        set { _mesh_id = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Copyrights")]
  public class Copyrights : global::ProtoBuf.IExtensible
  {
    public Copyrights() {}

    private readonly global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Copyright> _copyrights = new global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Copyright>();
    [global::ProtoBuf.ProtoMember(1, Name=@"copyrights", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.Copyright> copyrights
    {
      get { return _copyrights; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// A numeric id and two strings. The id defaults to 0 and is omitted when 0, and each string is
  /// compared with its own DefaultValue the same way.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Copyright")]
  public class Copyright : global::ProtoBuf.IExtensible
  {
    public Copyright() {}
    
    private uint _id = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }

    private string _text = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }

    private string _text_clean = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"text_clean", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string text_clean
    {
      get { return _text_clean; }
      set { _text_clean = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TileMetadata")]
  public class TileMetadata : global::ProtoBuf.IExtensible
  {
    public TileMetadata() {}
    
    /// <summary>
    /// The values are distinct powers of two (1, 2 and 4), so they can be OR-ed together. All three
    /// set gives 7.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Flags")]
    public enum Flags
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"PARTIAL_COVERAGE", Value=1)]
      PARTIAL_COVERAGE = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"LEAF", Value=2)]
      LEAF = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"IS_EARTH_IMAGERY_PACKET_PROTO", Value=4)]
      IS_EARTH_IMAGERY_PACKET_PROTO = 4
    }
  
    /// <summary>
    /// Kept as a single uint varint. Nothing in this class separates any parts of it, so that is
    /// left to the code that reads the value.
    /// </summary>
    private uint _path_and_flags = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"path_and_flags", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint path_and_flags
    {
      get { return _path_and_flags; }
      set { _path_and_flags = value; }
    }

    /// <summary>
    /// varint on the wire: an epoch of 300 takes two bytes, one under 128 takes one byte, and 0 is
    /// not written at all.
    /// </summary>
    private uint _epoch = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"epoch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint epoch
    {
      get { return _epoch; }
      set { _epoch = value; }
    }

    private uint _bulk_metadata_epoch = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bulk_metadata_epoch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint bulk_metadata_epoch
    {
      get { return _bulk_metadata_epoch; }
      set { _bulk_metadata_epoch = value; }
    }

    private uint _available_keyhole_raster_format = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"available_keyhole_raster_format", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint available_keyhole_raster_format
    {
      get { return _available_keyhole_raster_format; }
      set { _available_keyhole_raster_format = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TileKeyAndEpoch")]
  public class TileKeyAndEpoch : global::ProtoBuf.IExtensible
  {
    public TileKeyAndEpoch() {}
    
    private string _path = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"path", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string path
    {
      get { return _path; }
      set { _path = value; }
    }

    /// <summary>
    /// This epoch sits beside path in its own message, so its default of 0 applies only once a
    /// TileKeyAndEpoch exists.
    /// </summary>
    private uint _epoch = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"epoch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint epoch
    {
      get { return _epoch; }
      set { _epoch = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Bundles many TileMetadata entries with head_tile_key and
  /// default_available_keyhole_raster_format, all decoded in one message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TileBulkMetadata")]
  public class TileBulkMetadata : global::ProtoBuf.IExtensible
  {
    public TileBulkMetadata() {}
    
    private readonly global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.TileMetadata> _tile_metadata = new global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.TileMetadata>();
    [global::ProtoBuf.ProtoMember(1, Name=@"tile_metadata", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<geo_globetrotter_proto_rocktree.TileMetadata> tile_metadata
    {
      get { return _tile_metadata; }
    }

    /// <summary>
    /// Null when the field is absent. Callers must check for null before reading path or epoch from
    /// it.
    /// </summary>
    private geo_globetrotter_proto_rocktree.TileKeyAndEpoch _head_tile_key;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"head_tile_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public geo_globetrotter_proto_rocktree.TileKeyAndEpoch head_tile_key
    {
      get { return _head_tile_key; }
      set { _head_tile_key = value; }
    }

    /// <summary>
    /// varint uint. A value of 0 is omitted, and reading a message without it leaves 0.
    /// </summary>
    private uint _default_available_keyhole_raster_format = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"default_available_keyhole_raster_format", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint default_available_keyhole_raster_format
    {
      get { return _default_available_keyhole_raster_format; }
      set { _default_available_keyhole_raster_format = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Three FixedSize floats, each written as exactly four bytes whatever its value, plus a
  /// NodeMetadata reference that stays null when absent.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlanetoidMetadata")]
  public class PlanetoidMetadata : global::ProtoBuf.IExtensible
  {
    public PlanetoidMetadata() {}
    
    private geo_globetrotter_proto_rocktree.NodeMetadata _root_node_metadata;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"root_node_metadata", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public geo_globetrotter_proto_rocktree.NodeMetadata root_node_metadata
    {
      get { return _root_node_metadata; }
      set { _root_node_metadata = value; }
    }

    /// <summary>
    /// A radius of 0 equals the default and is omitted, so a reader cannot tell an explicit zero
    /// from a missing value.
    /// </summary>
    private float _radius = default(float);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"radius", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float radius
    {
      get { return _radius; }
      set { _radius = value; }
    }

    private float _min_terrain_altitude = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"min_terrain_altitude", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float min_terrain_altitude
    {
      get { return _min_terrain_altitude; }
      set { _min_terrain_altitude = value; }
    }

    /// <summary>
    /// The two altitudes are decoded independently, so a message carrying only max_terrain_altitude
    /// leaves min_terrain_altitude at 0.
    /// </summary>
    private float _max_terrain_altitude = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"max_terrain_altitude", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float max_terrain_altitude
    {
      get { return _max_terrain_altitude; }
      set { _max_terrain_altitude = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wraps a single TileMetadata. If root_tile_metadata is null, nothing is written for it and the
  /// message has only kept unknown fields, if any.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TilePlanetoidMetadata")]
  public class TilePlanetoidMetadata : global::ProtoBuf.IExtensible
  {
    public TilePlanetoidMetadata() {}
    
    private geo_globetrotter_proto_rocktree.TileMetadata _root_tile_metadata;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"root_tile_metadata", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public geo_globetrotter_proto_rocktree.TileMetadata root_tile_metadata
    {
      get { return _root_tile_metadata; }
      set { _root_tile_metadata = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
