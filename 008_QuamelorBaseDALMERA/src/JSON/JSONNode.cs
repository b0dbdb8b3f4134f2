/*
 * Implements a small JSON document model with its own parser and writer. Each node has a kind and
 * only the storage that kind uses: text for strings and numbers, a flag for bools, index-aligned
 * name and value lists plus a lookup map for objects, a value list for arrays. Lookups never
 * return C# null; an absent child comes back as a missing node that remembers its parent and key
 * or index, and writing into it turns it into a real node and attaches it, creating containers up
 * the path. Implicit conversions let callers assign and read plain C# values directly.
 */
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
		private enum NodeKind
		{
			Missing, Object, Array, String, Number, Bool, Null
		}

		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		private NodeKind Kind;
		private string Text;
		private bool Flag;
		/// <summary>
		/// For objects Names and Values stay index-aligned for order and Map serves key lookup;
		/// every change must update all three.
		/// </summary>
		private List<string> Names;
		private List<JSONNode> Values;
		private Dictionary<string, JSONNode> Map;

		//  A missing node remembers where it was looked up, to attach itself there once written.
		private JSONNode Parent;
		/// <summary>
		/// A set ParentKey means the lookup was by key; otherwise ParentIndex holds the position,
		/// -1 meaning append.
		/// </summary>
		private string ParentKey;
		private int ParentIndex;

		private JSONNode( NodeKind kind )
		{
			Reset( kind );
		}

		/// <summary>
		/// Lets JSONArray start as an empty array; false gives an empty object.
		/// </summary>
		protected JSONNode( bool isArray ) : this( isArray ? NodeKind.Array : NodeKind.Object )
		{
		}

		public static JSONNode Empty()
		{
			return new JSONNode( NodeKind.Object );
		}

		private static JSONNode Missing( JSONNode parent = null, string key = null, int index = -1 )
		{
			return new JSONNode( NodeKind.Missing ) { Parent = parent, ParentKey = key, ParentIndex = index };
		}

		private static JSONNode Literal( NodeKind kind, string text )
		{
			return new JSONNode( kind ) { Text = text };
		}

		//  NaN and infinities are not JSON numbers: they are kept as strings so the output stays valid.
		private static JSONNode FromDouble( double value, string text )
		{
			return Literal( double.IsNaN( value ) || double.IsInfinity( value ) ? NodeKind.String : NodeKind.Number, text );
		}

		/// <summary>
		/// Drops all earlier content, so a node that changes kind never keeps stale text or
		/// children.
		/// </summary>
		private void Reset( NodeKind kind )
		{
			bool isObject = kind == NodeKind.Object;
			Kind = kind;
			Text = null;
			Flag = false;
			Names = isObject ? new List<string>() : null;
			Map = isObject ? new Dictionary<string, JSONNode>() : null;
			Values = isObject || kind == NodeKind.Array ? new List<JSONNode>() : null;
		}

		private void Become( NodeKind kind )
		{
			// Only a node that was missing attaches itself to its parent; a node that already had
			// a kind is just changed in place.
			bool wasMissing = Kind == NodeKind.Missing;
			Reset( kind );
			if( wasMissing )
			{
				AttachToParent();
			}
		}

		/// <summary>
		/// Copies only kind, text and flag; the callers pass leaves from the implicit conversions,
		/// and a null string arrives as a JSON null node.
		/// </summary>
		private void Assign( JSONNode leaf )
		{
			Become( leaf.Kind );
			Text = leaf.Text;
			Flag = leaf.Flag;
		}

		private void AttachToParent()
		{
			JSONNode parent = Parent;
			// Cleared before attaching so the node attaches only once, however many later writes
			// reach it.
			Parent = null;
			if( parent is null )
			{
				return;
			}
			if( ParentKey != null )
			{
				// The parent may itself be missing, so MakeContainer chains the attach up the
				// path. Example: root["a"]["b"] = 1 turns the missing "a" into an object, which
				// puts itself into root, then stores "b". A parent that already holds another kind
				// stays as it is and the write is left detached.
				parent.MakeContainer( NodeKind.Object );
				if( parent.Kind == NodeKind.Object )
				{
					parent.Put( ParentKey, this );
				}
			}
			else
			{
				parent.MakeContainer( NodeKind.Array );
				if( parent.Values != null )
				{
					// An object parent also takes an index write: PutAt stores it by position or
					// appends it under its count as key.
					parent.PutAt( ParentIndex, this );
				}
			}
		}

		private void MakeContainer( NodeKind kind )
		{
			// Only missing or JSON null nodes turn into containers; any other kind keeps its
			// content.
			if( Kind == NodeKind.Missing || Kind == NodeKind.Null )
			{
				Become( kind );
			}
		}

		private void Put( string key, JSONNode value )
		{
			// Replacing an existing key keeps its original position; a new key goes to the end.
			if( Map.ContainsKey( key ) )
			{
				Values[ Names.IndexOf( key ) ] = value;
			}
			else
			{
				Names.Add( key );
				Values.Add( value );
			}
			Map[ key ] = value;
		}

		private void PutAt( int index, JSONNode value )
		{
			// An index in range replaces in place, and for an object also under that entry's key;
			// any other index appends. Example: on an array of two, both index 5 and index -1 add
			// a third element, while on an object of two entries they add key "2".
			if( index >= 0 && index < Values.Count )
			{
				Values[ index ] = value;
				if( Names != null )
				{
					Map[ Names[ index ] ] = value;
				}
			}
			else if( Kind == NodeKind.Array )
			{
				Values.Add( value );
			}
			else
			{
				Put( Values.Count.ToString( Invariant ), value );
			}
		}

		private static JSONNode Stored( JSONNode value )
		{
			// C# null and missing nodes are stored as JSON null, so no missing node sits inside a
			// container and the output stays valid JSON.
			return value is null || value.Kind == NodeKind.Missing ? new JSONNode( NodeKind.Null ) : value;
		}

		/// <summary>Child by key; a missing node (that can be written into) when absent.</summary>
		public JSONNode this[ string key ]
		{
			get
			{
				if( key == null )
				{
					// A null key gives a detached missing node; writing into it changes nothing
					// else.
					return Missing();
				}
				if( Kind == NodeKind.Object && Map.TryGetValue( key, out JSONNode child ) )
				{
					return child;
				}
				// Also reached on arrays and leaves, so reading by key through the wrong kind
				// gives a missing node instead of throwing.
				return Missing( this, key );
			}
			set
			{
				if( key == null )
				{
					throw new ArgumentNullException( nameof( key ) );
				}
				// Missing or null nodes become objects here; arrays and leaves throw instead of
				// being overwritten.
				MakeContainer( NodeKind.Object );
				if( Kind != NodeKind.Object )
				{
					throw new InvalidOperationException( "JSON node is not an object." );
				}
				Put( key, Stored( value ) );
			}
		}

		/// <summary>Child by position; a missing node when out of range. Setting index -1 (or Count) appends.</summary>
		public JSONNode this[ int index ]
		{
			get { return Values != null && index >= 0 && index < Values.Count ? Values[ index ] : Missing( this, null, index ); }
			set
			{
				// Unlike the key setter, this one also accepts objects, writing by insertion
				// position; leaves throw.
				MakeContainer( NodeKind.Array );
				if( Values == null )
				{
					throw new InvalidOperationException( "JSON node is not an array or object." );
				}
				PutAt( index, Stored( value ) );
			}
		}

		public int Count
		{
			get { return Values == null ? 0 : Values.Count; }
		}

		public IEnumerable<string> Keys
		{
			// Returns a copy, so the node may be changed while its keys are iterated.
			get { return Names == null ? new string[ 0 ] : Names.ToArray(); }
		}

		public void Add( string key, JSONNode value )
		{
			// On an array, or with a null key, the key is ignored and the value appended.
			if( key == null || Kind == NodeKind.Array )
			{
				Add( value );
			}
			else
			{
				this[ key ] = value;
			}
		}

		public void Add( JSONNode value )
		{
			this[ -1 ] = value;
		}

		public void Remove( int index )
		{
			// Out-of-range positions are ignored; on an object the entry leaves all three
			// collections so they stay aligned.
			if( Values == null || index < 0 || index >= Values.Count )
			{
				return;
			}
			if( Names != null )
			{
				Map.Remove( Names[ index ] );
				Names.RemoveAt( index );
			}
			Values.RemoveAt( index );
		}

		/// <summary>Removes a child by key (on an array: by position text); returns it, or a missing node.</summary>
		public JSONNode Remove( string key )
		{
			int index = -1;
			if( Kind == NodeKind.Object && key != null && Map.ContainsKey( key ) )
			{
				index = Names.IndexOf( key );
			}
			else if( Kind == NodeKind.Array && !int.TryParse( key, NumberStyles.Integer, Invariant, out index ) )
			{
				// TryParse writes 0 when it fails, so the index is reset to -1; otherwise a
				// non-numeric key would remove element 0.
				index = -1;
			}
			if( index < 0 || index >= Count )
			{
				return Missing();
			}
			JSONNode removed = Values[ index ];
			Remove( index );
			return removed;
		}

		/// <summary>Enumerates the child values (a snapshot, so the node may be changed meanwhile).</summary>
		public IEnumerator<JSONNode> GetEnumerator()
		{
			IEnumerable<JSONNode> children = Values == null ? new JSONNode[ 0 ] : Values.ToArray();
			return children.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool IsArray
		{
			get { return Kind == NodeKind.Array; }
		}

		/// <summary>True for a missing node or JSON null.</summary>
		public bool IsNull
		{
			get { return Kind == NodeKind.Missing || Kind == NodeKind.Null; }
		}

		/// <summary>True for C# null, missing, JSON null, "" and an empty object or array.</summary>
		public static bool IsNullOrEmpty( JSONNode node )
		{
			if( node is null )
			{
				return true;
			}
			switch( node.Kind )
			{
				case NodeKind.String: return node.Text.Length == 0;
				case NodeKind.Object:
				case NodeKind.Array: return node.Values.Count == 0;
				case NodeKind.Number:
				case NodeKind.Bool: return false;
				default: return true;
			}
		}

		/// <summary>String of a string node, number text, "true"/"false", compact JSON of a container; null for missing/null.</summary>
		public string Value
		{
			get
			{
				switch( Kind )
				{
					case NodeKind.String:
					case NodeKind.Number: return Text;
					case NodeKind.Bool: return Flag ? "true" : "false";
					case NodeKind.Object:
					case NodeKind.Array: return ToString();
					default: return null;
				}
			}
			// Assigning turns this node into a string node in place; null makes it JSON null, and
			// a missing node attaches itself to its parent.
			set { Assign( value ); }
		}

		private bool HasText
		{
			get { return Kind == NodeKind.Number || Kind == NodeKind.String; }
		}

		public double AsDouble
		{
			get
			{
				if( HasText )
				{
					// Strings are parsed too, so a value stored as the text "NaN" reads back as
					// NaN, while unparsable text such as "abc" reads as 0.
					return double.TryParse( Text, NumberStyles.Float, Invariant, out double d ) ? d : 0;
				}
				// A true bool reads as 1; false and every other kind read as 0.
				return Kind == NodeKind.Bool && Flag ? 1 : 0;
			}
			set { Assign( value ); }
		}

		public float AsFloat
		{
			// Text is parsed straight to float, so it is rounded once instead of through double
			// first.
			get { return HasText ? ( float.TryParse( Text, NumberStyles.Float, Invariant, out float f ) ? f : 0 ) : (float)AsDouble; }
			set { Assign( value ); }
		}

		public long AsLong
		{
			get { return ToInteger( long.MinValue, long.MaxValue ); }
			set { Assign( value ); }
		}

		public int AsInt
		{
			get { return (int)ToInteger( int.MinValue, int.MaxValue ); }
			set { Assign( value ); }
		}

		public bool AsBool
		{
			get
			{
				switch( Kind )
				{
					case NodeKind.Bool: return Flag;
					case NodeKind.Number: return AsDouble != 0;
					// Text that is not a bool falls back to its number: "1" is true, "yes" and "0"
					// are false, and bool parsing ignores case, so "True" is true.
					case NodeKind.String: return bool.TryParse( Text, out bool b ) ? b : AsDouble != 0;
					default: return false;
				}
			}
			set { Assign( value ); }
		}

		private long ToInteger( long min, long max )
		{
			// Integer text is parsed exactly and clamped. Example: "99999999999" read as AsInt
			// gives int.MaxValue, while "2.9" and "1e3" fail this parse and go through double.
			if( HasText && long.TryParse( Text, NumberStyles.Integer, Invariant, out long l ) )
			{
				return Math.Min( Math.Max( l, min ), max );
			}
			double d = AsDouble;
			// NaN compares false with both bounds, so it has to be caught before them.
			if( double.IsNaN( d ) )
			{
				return 0;
			}
			// Out-of-range values clamp to the bounds and the rest truncate toward zero: "2.9"
			// gives 2 and "-2.9" gives -2.
			return d <= min ? min : d >= max ? max : (long)d;
		}

		public static implicit operator JSONNode( string value )
		{
			// A null string gives a JSON null node, not a string.
			return value == null ? new JSONNode( NodeKind.Null ) : Literal( NodeKind.String, value );
		}

		public static implicit operator JSONNode( int value )
		{
			return Literal( NodeKind.Number, value.ToString( Invariant ) );
		}

		public static implicit operator JSONNode( long value )
		{
			return Literal( NodeKind.Number, value.ToString( Invariant ) );
		}

		public static implicit operator JSONNode( float value )
		{
			// The "R" format keeps enough digits for the same float to be read back.
			return FromDouble( value, value.ToString( "R", Invariant ) );
		}

		public static implicit operator JSONNode( double value )
		{
			return FromDouble( value, value.ToString( "R", Invariant ) );
		}

		public static implicit operator JSONNode( bool value )
		{
			return new JSONNode( NodeKind.Bool ) { Flag = value };
		}

		public static implicit operator string( JSONNode node )
		{
			return node is null ? null : node.Value;
		}

		public static implicit operator int( JSONNode node )
		{
			return node is null ? 0 : node.AsInt;
		}

		public static implicit operator long( JSONNode node )
		{
			return node is null ? 0 : node.AsLong;
		}

		public static implicit operator float( JSONNode node )
		{
			return node is null ? 0 : node.AsFloat;
		}

		public static implicit operator double( JSONNode node )
		{
			return node is null ? 0 : node.AsDouble;
		}

		public static implicit operator bool( JSONNode node )
		{
			return !( node is null ) && node.AsBool;
		}

		/// <summary>
		/// string: compares Value; null: a is null-like; JSONNode: same node or both null-like;
		/// number/bool: compares the matching As* reading.
		/// </summary>
		public static bool operator ==( JSONNode a, object b )
		{
			switch( b )
			{
				// C# null matches only a null-like node; the numeric cases below go through the
				// implicit conversions, so a C# null or missing node equals 0 and false.
				case null: return a is null || a.IsNull;
				case string s: return !( a is null ) && a.Value == s;
				// Two different node instances are equal only when both are null-like; equal
				// content is not enough.
				case JSONNode n: return ReferenceEquals( a, n ) || ( ( a is null || a.IsNull ) && n.IsNull );
				case int i: return (int)a == i;
				case long l: return (long)a == l;
				case float f: return (float)a == f;
				case double d: return (double)a == d;
				case bool flag: return (bool)a == flag;
				default: return false;
			}
		}

		public static bool operator !=( JSONNode a, object b )
		{
			return !( a == b );
		}

		public override bool Equals( object obj )
		{
			// Node arguments compare by identity, matching the identity hash code; any other value
			// goes through the == operator.
			return obj is JSONNode ? ReferenceEquals( this, obj ) : this == obj;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode( this );
		}

		/// <summary>Compact JSON; "" for a missing node.</summary>
		public override string ToString()
		{
			return ToString( 0 );
		}

		/// <summary>JSON pretty printed with <paramref name="indent"/> spaces per level (compact when 0).</summary>
		public string ToString( int indent )
		{
			if( Kind == NodeKind.Missing )
			{
				return "";
			}
			StringBuilder sb = new StringBuilder();
			Write( sb, indent, 0 );
			return sb.ToString();
		}

		private void Write( StringBuilder sb, int indent, int level )
		{
			switch( Kind )
			{
				case NodeKind.String: WriteString( sb, Text ); return;
				// Numbers are written with their original literal text, so "1.50" is written as
				// 1.50.
				case NodeKind.Number: sb.Append( Text ); return;
				case NodeKind.Bool: sb.Append( Flag ? "true" : "false" ); return;
				case NodeKind.Object:
				case NodeKind.Array: break;
				default: sb.Append( "null" ); return;
			}
			bool isObject = Kind == NodeKind.Object;
			sb.Append( isObject ? '{' : '[' );
			// Example with indent 2: an object with "a" set to 1 prints its member on its own
			// line, indented two spaces, with ": " after the key; an empty container has no line
			// break and prints as {} or [].
			for( int i = 0; i < Values.Count; i++ )
			{
				if( i > 0 )
				{
					sb.Append( ',' );
				}
				NewLine( sb, indent, level + 1 );
				if( isObject )
				{
					WriteString( sb, Names[ i ] );
					sb.Append( indent > 0 ? ": " : ":" );
				}
				Values[ i ].Write( sb, indent, level + 1 );
			}
			if( Values.Count > 0 )
			{
				NewLine( sb, indent, level );
			}
			sb.Append( isObject ? '}' : ']' );
		}

		private static void NewLine( StringBuilder sb, int indent, int level )
		{
			if( indent > 0 )
			{
				sb.Append( '\n' ).Append( ' ', indent * level );
			}
		}

		private static void WriteString( StringBuilder sb, string text )
		{
			sb.Append( '"' );
			foreach( char c in text )
			{
				switch( c )
				{
					case '"': sb.Append( "\\\"" ); break;
					case '\\': sb.Append( "\\\\" ); break;
					case '\n': sb.Append( "\\n" ); break;
					case '\r': sb.Append( "\\r" ); break;
					case '\t': sb.Append( "\\t" ); break;
					case '\b': sb.Append( "\\b" ); break;
					case '\f': sb.Append( "\\f" ); break;
					default:
						if( c < ' ' )
						{
							sb.Append( "\\u" ).Append( ( (int)c ).ToString( "x4", Invariant ) );
						}
						else
						{
							sb.Append( c );
						}
						break;
				}
			}
			sb.Append( '"' );
		}

		public void SaveToFile( string path )
		{
			// GetFullPath gives a bare file name the working directory, so that folder exists
			// before writing; for a root path the directory name is null and creation is skipped.
			string directory = Path.GetDirectoryName( Path.GetFullPath( path ) );
			if( !string.IsNullOrEmpty( directory ) )
			{
				Directory.CreateDirectory( directory );
			}
			// Written compact, with no indentation.
			File.WriteAllText( path, ToString() );
		}

		/// <summary>Parses JSON text; null, empty or invalid input gives a missing node.</summary>
		public static JSONNode Parse( string text )
		{
			if( string.IsNullOrEmpty( text ) )
			{
				return Missing();
			}
			try
			{
				// Syntax errors the reader raises as FormatException become a missing node, so
				// callers test IsNull rather than catching.
				return new Reader( text ).ReadDocument();
			}
			catch( FormatException )
			{
				return Missing();
			}
		}

		/// <summary>Parses a file; a missing file gives a missing node.</summary>
		public static JSONNode LoadFromFile( string path )
		{
			// A file that exists but holds invalid JSON also gives a missing node, through Parse.
			return File.Exists( path ) ? Parse( File.ReadAllText( path ) ) : Missing();
		}

		private sealed class Reader
		{
			private readonly string Source;
			private int At;

			public Reader( string text )
			{
				Source = text;
			}

			public JSONNode ReadDocument()
			{
				// Parse already rejected empty text, so index 0 exists; a leading byte order mark
				// is skipped.
				if( Source[ 0 ] == '\uFEFF' )
				{
					At = 1;
				}
				JSONNode value = ReadValue();
				SkipSpace();
				// Anything but whitespace after the value fails, so "1 2" or "1," is rejected.
				if( At != Source.Length )
				{
					throw Fail();
				}
				return value;
			}

			private static FormatException Fail()
			{
				return new FormatException( "Invalid JSON." );
			}

			private static bool IsDigit( char c )
			{
				return c >= '0' && c <= '9';
			}

			private char Peek()
			{
				return At < Source.Length ? Source[ At ] : '\0';
			}

			private char Next()
			{
				if( At >= Source.Length )
				{
					throw Fail();
				}
				return Source[ At++ ];
			}

			private void SkipSpace()
			{
				// Only these four JSON whitespace characters are skipped.
				while( Peek() == ' ' || Peek() == '\t' || Peek() == '\n' || Peek() == '\r' )
				{
					At++;
				}
			}

			private JSONNode Word( string word, JSONNode value )
			{
				// Only the exact lowercase word matches, so "nul" or "True" fails.
				if( string.CompareOrdinal( Source, At, word, 0, word.Length ) != 0 )
				{
					throw Fail();
				}
				At += word.Length;
				return value;
			}

			private JSONNode ReadValue()
			{
				SkipSpace();
				char c = Peek();
				switch( c )
				{
					case '{': return ReadContainer( new JSONNode( NodeKind.Object ), '}' );
					case '[': return ReadContainer( new JSONArray(), ']' );
					case '"': return Literal( NodeKind.String, ReadString() );
					case 't': return Word( "true", true );
					case 'f': return Word( "false", false );
					case 'n': return Word( "null", new JSONNode( NodeKind.Null ) );
				}
				// A number may start with a minus sign, but not with a plus sign or a dot.
				if( c == '-' || IsDigit( c ) )
				{
					return Literal( NodeKind.Number, ReadNumber() );
				}
				throw Fail();
			}

			private JSONNode ReadContainer( JSONNode node, char close )
			{
				At++;
				SkipSpace();
				char c = Peek();
				// An empty container consumes its closing bracket here and the loop is skipped.
				if( c == close )
				{
					At++;
				}
				// Each pass reads one member and then needs a comma or the closing bracket; a
				// comma right before the bracket fails, since the next pass expects a key or
				// value.
				while( c != close )
				{
					if( node.Kind == NodeKind.Object )
					{
						SkipSpace();
						if( Peek() != '"' )
						{
							throw Fail();
						}
						string key = ReadString();
						SkipSpace();
						if( Next() != ':' )
						{
							throw Fail();
						}
						// A repeated key replaces the earlier value at the key's first position.
						node.Put( key, ReadValue() );
					}
					else
					{
						// Added directly, without Stored, since the reader never produces a
						// missing node.
						node.Values.Add( ReadValue() );
					}
					SkipSpace();
					c = Next();
					if( c != ',' && c != close )
					{
						throw Fail();
					}
				}
				return node;
			}

			private string ReadString()
			{
				At++;
				StringBuilder sb = new StringBuilder();
				while( true )
				{
					char c = Next();
					if( c == '"' )
					{
						return sb.ToString();
					}
					// Raw control characters inside a string are rejected, as JSON requires.
					if( c < ' ' )
					{
						throw Fail();
					}
					if( c != '\\' )
					{
						sb.Append( c );
						continue;
					}
					switch( c = Next() )
					{
						case '"':
						case '\\':
						case '/': sb.Append( c ); break;
						case 'b': sb.Append( '\b' ); break;
						case 'f': sb.Append( '\f' ); break;
						case 'n': sb.Append( '\n' ); break;
						case 'r': sb.Append( '\r' ); break;
						case 't': sb.Append( '\t' ); break;
						case 'u':
							// Exactly four hex digits must follow; each escape gives one char, so
							// a surrogate pair arrives as two escapes and yields its two chars in
							// order.
							if( At + 4 > Source.Length || !int.TryParse( Source.Substring( At, 4 ), NumberStyles.AllowHexSpecifier, Invariant, out int code ) )
							{
								throw Fail();
							}
							sb.Append( (char)code );
							At += 4;
							break;
						default: throw Fail();
					}
				}
			}

			//  -?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)? ; the literal text is kept as is.
			private string ReadNumber()
			{
				int start = At;
				if( Peek() == '-' )
				{
					At++;
				}
				// A leading zero takes no further digits, so "01" reads 0 and then fails on the
				// leftover 1.
				if( Peek() == '0' )
				{
					At++;
				}
				else
				{
					ReadDigits();
				}
				if( Peek() == '.' )
				{
					At++;
					ReadDigits();
				}
				if( Peek() == 'e' || Peek() == 'E' )
				{
					At++;
					if( Peek() == '+' || Peek() == '-' )
					{
						At++;
					}
					ReadDigits();
				}
				// The literal is kept verbatim, e.g. "-0.50e+2", and is only converted by the As*
				// readers.
				return Source.Substring( start, At - start );
			}

			private void ReadDigits()
			{
				// At least one digit is required, so "1." or "1e" fails.
				if( !IsDigit( Peek() ) )
				{
					throw Fail();
				}
				while( IsDigit( Peek() ) )
				{
					At++;
				}
			}
		}
	}
}
