using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Quamelor.BaseDALMERA.JSON
{
	/// <summary>
	/// A node of a JSON document: object (ordered keys), array, string, number (kept as its literal text),
	/// bool, null, or "missing" (what lookups of absent values return; writing into it builds the path).
	/// </summary>
	public class JSONNode : IEnumerable<JSONNode>
	{
		#region Fields

		private enum Kind { Missing, Object, Array, String, Number, Bool, Null }

		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		private Kind _kind;
		private string _text;                       //  string value or number literal
		private bool _bool;
		private List<string> _keys;                 //  object keys, parallel to _values
		private List<JSONNode> _values;             //  object values or array items
		private Dictionary<string, JSONNode> _map;  //  object key lookup

		//  A missing node remembers where it was looked up, to attach itself there once written.
		private JSONNode _parent;
		private string _parentKey;
		private int _parentIndex;

		#endregion

		#region Construction

		private JSONNode(Kind kind) => Reset(kind);

		/// <summary>Creates an empty array (true) or object (false).</summary>
		private protected JSONNode(bool isArray) : this(isArray ? Kind.Array : Kind.Object)
		{
		}

		/// <summary>A new empty object <c>{}</c>.</summary>
		public static JSONNode Empty() => new JSONNode(Kind.Object);

		private static JSONNode Missing(JSONNode parent = null, string key = null, int index = -1)
			=> new JSONNode(Kind.Missing) { _parent = parent, _parentKey = key, _parentIndex = index };

		private static JSONNode Literal(Kind kind, string text) => new JSONNode(kind) { _text = text };

		//  NaN and infinities are not JSON numbers: they are kept as strings so the output stays valid.
		private static JSONNode FromDouble(double value, string text)
			=> Literal(double.IsNaN(value) || double.IsInfinity(value) ? Kind.String : Kind.Number, text);

		#endregion

		#region State changes

		private void Reset(Kind kind)
		{
			bool isObject = kind == Kind.Object;
			_kind = kind;
			_text = null;
			_bool = false;
			_keys = isObject ? new List<string>() : null;
			_map = isObject ? new Dictionary<string, JSONNode>() : null;
			_values = isObject || kind == Kind.Array ? new List<JSONNode>() : null;
		}

		/// <summary>Turns this node into <paramref name="kind"/> in place; a missing node attaches itself to its parent.</summary>
		private void Become(Kind kind)
		{
			bool wasMissing = _kind == Kind.Missing;
			Reset(kind);
			if (wasMissing)
			{
				AttachToParent();
			}
		}

		/// <summary>Replaces this node's value with a leaf's value.</summary>
		private void Assign(JSONNode leaf)
		{
			Become(leaf._kind);
			_text = leaf._text;
			_bool = leaf._bool;
		}

		private void AttachToParent()
		{
			JSONNode parent = _parent;
			_parent = null;
			if (parent is null)
				return;
			if (_parentKey != null)
			{
				parent.MakeContainer(Kind.Object);
				if (parent._kind == Kind.Object)
					parent.Put(_parentKey, this);
			}
			else
			{
				parent.MakeContainer(Kind.Array);
				if (parent._values != null)
					parent.PutAt(_parentIndex, this);
			}
		}

		/// <summary>A missing or JSON null node becomes an empty container of the given kind.</summary>
		private void MakeContainer(Kind kind)
		{
			if (_kind == Kind.Missing || _kind == Kind.Null)
				Become(kind);
		}

		private void Put(string key, JSONNode value)
		{
			if (_map.ContainsKey(key))
			{
				_values[_keys.IndexOf(key)] = value;
			}
			else
			{
				_keys.Add(key);
				_values.Add(value);
			}
			_map[key] = value;
		}

		private void PutAt(int index, JSONNode value)
		{
			if (index >= 0 && index < _values.Count)
			{
				_values[index] = value;
				if (_keys != null)
					_map[_keys[index]] = value;
			}
			else if (_kind == Kind.Array)
			{
				_values.Add(value);
			}
			else
			{
				Put(_values.Count.ToString(Invariant), value);
			}
		}

		private static JSONNode Stored(JSONNode value) => value is null || value._kind == Kind.Missing ? new JSONNode(Kind.Null) : value;

		#endregion

		#region Structure

		/// <summary>Child by key; a missing node (that can be written into) when absent.</summary>
		public JSONNode this[string key]
		{
			get
			{
				if (key == null)
					return Missing();
				if (_kind == Kind.Object && _map.TryGetValue(key, out JSONNode child))
					return child;
				return Missing(this, key);
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException(nameof(key));
				MakeContainer(Kind.Object);
				if (_kind != Kind.Object)
					throw new InvalidOperationException("JSON node is not an object.");
				Put(key, Stored(value));
			}
		}

		/// <summary>Child by position; a missing node when out of range. Setting index -1 (or Count) appends.</summary>
		public JSONNode this[int index]
		{
			get => _values != null && index >= 0 && index < _values.Count ? _values[index] : Missing(this, null, index);
			set
			{
				MakeContainer(Kind.Array);
				if (_values == null)
					throw new InvalidOperationException("JSON node is not an array or object.");
				PutAt(index, Stored(value));
			}
		}

		/// <summary>Number of children of an object or array; 0 otherwise.</summary>
		public int Count => _values == null ? 0 : _values.Count;

		/// <summary>Object keys in insertion order; empty otherwise.</summary>
		public IEnumerable<string> Keys => _keys == null ? new string[0] : _keys.ToArray();

		/// <summary>Adds or replaces a child of an object (appends on an array).</summary>
		public void Add(string key, JSONNode value)
		{
			if (key == null || _kind == Kind.Array)
				Add(value);
			else
				this[key] = value;
		}

		/// <summary>Appends a child.</summary>
		public void Add(JSONNode value) => this[-1] = value;

		/// <summary>Removes the child at a position.</summary>
		public void Remove(int index)
		{
			if (_values == null || index < 0 || index >= _values.Count)
				return;
			if (_keys != null)
			{
				_map.Remove(_keys[index]);
				_keys.RemoveAt(index);
			}
			_values.RemoveAt(index);
		}

		/// <summary>Removes a child by key (on an array: by position text); returns it, or a missing node.</summary>
		public JSONNode Remove(string key)
		{
			int index = -1;
			if (_kind == Kind.Object && key != null && _map.ContainsKey(key))
				index = _keys.IndexOf(key);
			else if (_kind == Kind.Array && !int.TryParse(key, NumberStyles.Integer, Invariant, out index))
				index = -1;
			if (index < 0 || index >= Count)
				return Missing();
			JSONNode removed = _values[index];
			Remove(index);
			return removed;
		}

		/// <summary>Enumerates the child values (a snapshot, so the node may be changed meanwhile).</summary>
		public IEnumerator<JSONNode> GetEnumerator()
		{
			IEnumerable<JSONNode> children = _values == null ? new JSONNode[0] : _values.ToArray();
			return children.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		#endregion

		#region Kind flags

		public bool IsObject => _kind == Kind.Object;
		public bool IsArray => _kind == Kind.Array;
		public bool IsString => _kind == Kind.String;
		public bool IsNumber => _kind == Kind.Number;
		public bool IsBoolean => _kind == Kind.Bool;

		/// <summary>True for a missing node or JSON null.</summary>
		public bool IsNull => _kind == Kind.Missing || _kind == Kind.Null;

		/// <summary>True for C# null, missing, JSON null, "" and an empty object or array.</summary>
		public static bool IsNullOrEmpty(JSONNode node)
		{
			if (node is null)
				return true;
			switch (node._kind)
			{
				case Kind.String: return node._text.Length == 0;
				case Kind.Object:
				case Kind.Array: return node._values.Count == 0;
				case Kind.Number:
				case Kind.Bool: return false;
				default: return true;
			}
		}

		#endregion

		#region Typed values

		/// <summary>String of a string node, number text, "true"/"false", compact JSON of a container; null for missing/null.</summary>
		public string Value
		{
			get
			{
				switch (_kind)
				{
					case Kind.String:
					case Kind.Number: return _text;
					case Kind.Bool: return _bool ? "true" : "false";
					case Kind.Object:
					case Kind.Array: return ToString();
					default: return null;
				}
			}
			set => Assign(value);
		}

		private bool HasText => _kind == Kind.Number || _kind == Kind.String;

		public double AsDouble
		{
			get
			{
				if (HasText)
					return double.TryParse(_text, NumberStyles.Float, Invariant, out double d) ? d : 0;
				return _kind == Kind.Bool && _bool ? 1 : 0;
			}
			set => Assign(value);
		}

		public float AsFloat
		{
			get => HasText ? (float.TryParse(_text, NumberStyles.Float, Invariant, out float f) ? f : 0) : (float)AsDouble;
			set => Assign(value);
		}

		public long AsLong
		{
			get => ToInteger(long.MinValue, long.MaxValue);
			set => Assign(value);
		}

		public int AsInt
		{
			get => (int)ToInteger(int.MinValue, int.MaxValue);
			set => Assign(value);
		}

		public bool AsBool
		{
			get
			{
				switch (_kind)
				{
					case Kind.Bool: return _bool;
					case Kind.Number: return AsDouble != 0;
					case Kind.String: return bool.TryParse(_text, out bool b) ? b : AsDouble != 0;
					default: return false;
				}
			}
			set => Assign(value);
		}

		/// <summary>Integer reading: exact from integer text, else via double; clamped to the range.</summary>
		private long ToInteger(long min, long max)
		{
			if (HasText && long.TryParse(_text, NumberStyles.Integer, Invariant, out long l))
				return Math.Min(Math.Max(l, min), max);
			double d = AsDouble;
			if (double.IsNaN(d))
				return 0;
			return d <= min ? min : d >= max ? max : (long)d;
		}

		#endregion

		#region Conversions

		public static implicit operator JSONNode(string value) => value == null ? new JSONNode(Kind.Null) : Literal(Kind.String, value);
		public static implicit operator JSONNode(int value) => Literal(Kind.Number, value.ToString(Invariant));
		public static implicit operator JSONNode(long value) => Literal(Kind.Number, value.ToString(Invariant));
		public static implicit operator JSONNode(float value) => FromDouble(value, value.ToString("R", Invariant));
		public static implicit operator JSONNode(double value) => FromDouble(value, value.ToString("R", Invariant));
		public static implicit operator JSONNode(bool value) => new JSONNode(Kind.Bool) { _bool = value };

		public static implicit operator string(JSONNode node) => node is null ? null : node.Value;
		public static implicit operator int(JSONNode node) => node is null ? 0 : node.AsInt;
		public static implicit operator long(JSONNode node) => node is null ? 0 : node.AsLong;
		public static implicit operator float(JSONNode node) => node is null ? 0 : node.AsFloat;
		public static implicit operator double(JSONNode node) => node is null ? 0 : node.AsDouble;
		public static implicit operator bool(JSONNode node) => !(node is null) && node.AsBool;

		#endregion

		#region Equality

		/// <summary>
		/// string: compares Value; null: a is null-like; JSONNode: same node or both null-like;
		/// number/bool: compares the matching As* reading.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			switch (b)
			{
				case null: return a is null || a.IsNull;
				case string s: return !(a is null) && a.Value == s;
				case JSONNode n: return ReferenceEquals(a, n) || ((a is null || a.IsNull) && n.IsNull);
				case int i: return (int)a == i;
				case long l: return (long)a == l;
				case float f: return (float)a == f;
				case double d: return (double)a == d;
				case bool flag: return (bool)a == flag;
				default: return false;
			}
		}

		public static bool operator !=(JSONNode a, object b) => !(a == b);

		public override bool Equals(object obj) => obj is JSONNode ? ReferenceEquals(this, obj) : this == obj;

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		#endregion

		#region Writing

		/// <summary>Compact JSON; "" for a missing node.</summary>
		public override string ToString() => ToString(0);

		/// <summary>JSON pretty printed with <paramref name="indent"/> spaces per level (compact when 0).</summary>
		public string ToString(int indent)
		{
			if (_kind == Kind.Missing)
				return "";
			StringBuilder sb = new StringBuilder();
			Write(sb, indent, 0);
			return sb.ToString();
		}

		private void Write(StringBuilder sb, int indent, int level)
		{
			switch (_kind)
			{
				case Kind.String: WriteString(sb, _text); return;
				case Kind.Number: sb.Append(_text); return;
				case Kind.Bool: sb.Append(_bool ? "true" : "false"); return;
				case Kind.Object:
				case Kind.Array: break;
				default: sb.Append("null"); return;
			}
			bool isObject = _kind == Kind.Object;
			sb.Append(isObject ? '{' : '[');
			for (int i = 0; i < _values.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				NewLine(sb, indent, level + 1);
				if (isObject)
				{
					WriteString(sb, _keys[i]);
					sb.Append(indent > 0 ? ": " : ":");
				}
				_values[i].Write(sb, indent, level + 1);
			}
			if (_values.Count > 0)
				NewLine(sb, indent, level);
			sb.Append(isObject ? '}' : ']');
		}

		private static void NewLine(StringBuilder sb, int indent, int level)
		{
			if (indent > 0)
				sb.Append('\n').Append(' ', indent * level);
		}

		private static void WriteString(StringBuilder sb, string text)
		{
			sb.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4", Invariant));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		/// <summary>Writes ToString() to a file, creating its directory if needed.</summary>
		public void SaveToFile(string path)
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(directory))
				Directory.CreateDirectory(directory);
			File.WriteAllText(path, ToString());
		}

		#endregion

		#region Reading

		/// <summary>Parses JSON text; null, empty or invalid input gives a missing node.</summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text))
				return Missing();
			try
			{
				return new Reader(text).ReadDocument();
			}
			catch (FormatException)
			{
				return Missing();
			}
		}

		/// <summary>Parses a file; a missing file gives a missing node.</summary>
		public static JSONNode LoadFromFile(string path) => File.Exists(path) ? Parse(File.ReadAllText(path)) : Missing();

		//  Recursive descent reader; any error throws FormatException, which Parse turns into a missing node.
		private sealed class Reader
		{
			private const int MaxDepth = 512;

			private readonly string _s;
			private int _p;
			private int _depth;

			public Reader(string text) => _s = text;

			public JSONNode ReadDocument()
			{
				if (_s[0] == '\uFEFF')
					_p = 1;
				JSONNode value = ReadValue();
				SkipSpace();
				if (_p != _s.Length)
					throw Fail();
				return value;
			}

			private static FormatException Fail() => new FormatException("Invalid JSON.");

			private static bool IsDigit(char c) => c >= '0' && c <= '9';

			private char Peek() => _p < _s.Length ? _s[_p] : '\0';

			private char Next() => _p < _s.Length ? _s[_p++] : throw Fail();

			private void SkipSpace()
			{
				while (Peek() == ' ' || Peek() == '\t' || Peek() == '\n' || Peek() == '\r')
					_p++;
			}

			private JSONNode Word(string word, JSONNode value)
			{
				if (string.CompareOrdinal(_s, _p, word, 0, word.Length) != 0)
					throw Fail();
				_p += word.Length;
				return value;
			}

			private JSONNode ReadValue()
			{
				SkipSpace();
				char c = Peek();
				switch (c)
				{
					case '{': return ReadContainer(new JSONNode(Kind.Object), '}');
					case '[': return ReadContainer(new JSONArray(), ']');
					case '"': return Literal(Kind.String, ReadString());
					case 't': return Word("true", true);
					case 'f': return Word("false", false);
					case 'n': return Word("null", new JSONNode(Kind.Null));
				}
				if (c == '-' || IsDigit(c))
					return Literal(Kind.Number, ReadNumber());
				throw Fail();
			}

			private JSONNode ReadContainer(JSONNode node, char close)
			{
				if (++_depth > MaxDepth)
					throw Fail();
				_p++;
				SkipSpace();
				char c = Peek();
				if (c == close)
					_p++;
				while (c != close)
				{
					if (node._kind == Kind.Object)
					{
						SkipSpace();
						if (Peek() != '"')
							throw Fail();
						string key = ReadString();
						SkipSpace();
						if (Next() != ':')
							throw Fail();
						node.Put(key, ReadValue());
					}
					else
					{
						node._values.Add(ReadValue());
					}
					SkipSpace();
					c = Next();
					if (c != ',' && c != close)
						throw Fail();
				}
				_depth--;
				return node;
			}

			private string ReadString()
			{
				_p++;
				StringBuilder sb = new StringBuilder();
				while (true)
				{
					char c = Next();
					if (c == '"')
						return sb.ToString();
					if (c < ' ')
						throw Fail();
					if (c != '\\')
					{
						sb.Append(c);
						continue;
					}
					switch (c = Next())
					{
						case '"':
						case '\\':
						case '/': sb.Append(c); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'u':
							if (_p + 4 > _s.Length || !int.TryParse(_s.Substring(_p, 4), NumberStyles.AllowHexSpecifier, Invariant, out int code))
								throw Fail();
							sb.Append((char)code);
							_p += 4;
							break;
						default: throw Fail();
					}
				}
			}

			//  -?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)? ; the literal text is kept as is.
			private string ReadNumber()
			{
				int start = _p;
				if (Peek() == '-')
					_p++;
				if (Peek() == '0')
					_p++;
				else
					ReadDigits();
				if (Peek() == '.')
				{
					_p++;
					ReadDigits();
				}
				if (Peek() == 'e' || Peek() == 'E')
				{
					_p++;
					if (Peek() == '+' || Peek() == '-')
						_p++;
					ReadDigits();
				}
				return _s.Substring(start, _p - start);
			}

			private void ReadDigits()
			{
				if (!IsDigit(Peek()))
					throw Fail();
				while (IsDigit(Peek()))
					_p++;
			}
		}

		#endregion
	}
}
