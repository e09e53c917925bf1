/*
 * Defines the binary wire format shared by every geometry type. DataSize predicts how many bytes
 * each value will occupy, and each geometry's StreamSize adds these counts in the same order its
 * Encode writes fields. Geometry is the root: Encode writes the type id and the spatial attribute
 * id, while CreateFromStream reads the type id, builds the matching subclass through Create and
 * then lets that subclass's Decode read the rest. Nested geometries go through SaveToStream and
 * CreateFromStream, so a null child costs only a four-byte type id. NDAPI_Annotation follows this
 * pattern for text labels built from lists of strings, numbers, curves and points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyvovo.Beldalio.Service.Streaming;
using Cyvovo.Beldalio.Service.Commands;

namespace Cyvovo.Beldalio.Service.Geometry
{
    /// <summary>
    /// Byte counts here must agree with what the matching Encode writes, or StreamSize will differ
    /// from the encoded length. The fixed-size overloads ignore the value passed in.
    /// </summary>
    static class DataSize
	{
		/// <summary>
		/// Counts a four-byte length prefix plus the encoded bytes, so null and empty strings both
		/// cost 4. With UTF-16, "ab" gives 4 + 4 = 8.
		/// </summary>
		public static int SizeOf(string str, Encoding encoding)
		{
			if (string.IsNullOrEmpty(str))
				return 4;
			var bytes = encoding.GetBytes(str);
			return bytes.Length + 4;
		}

		/// <summary>
		/// Defaults to UTF-16 (Encoding.Unicode), which uses two bytes per basic character.
		/// </summary>
		public static int SizeOf(string str)
		{
			return SizeOf(str, Encoding.Unicode);
		}

		public static int SizeOf(int val)
		{
			return 4;
		}

		public static int SizeOf(long val)
		{
			return 8;
		}

		public static int SizeOf(uint val)
		{
			return 4;
		}

		public static int SizeOf(double val)
		{
			return 8;
		}

		public static int SizeOf(bool val)
		{
			return 1;
		}

		/// <summary>
		/// A four-byte count followed by eight bytes per element, so five values give 4 + 40 = 44.
		/// </summary>
		public static int SizeOf(List<double> val)
		{
			return  4 + 8 * val.Count;
		}

        public static int SizeOf(List<float> val)
        {
            return 4 + 4 * val.Count;
        }
		
		public static int SizeOf(List<uint> val)
		{
			return  4 + 4 * val.Count;
		}

		/// <summary>
		/// A null list still costs its four-byte count. Each pair adds both of its strings, so a
		/// pair of empty strings adds 8.
		/// </summary>
		public static int SizeOf(List<KeyValuePair<string, string>> val, Encoding encoding)
		{
			int size = 4;
			if (val != null)
			{
				foreach (KeyValuePair<string, string> pair in val)
					size += SizeOf(pair.Key, encoding) + SizeOf(pair.Value, encoding);
			}
			return size;
		}

		public static int SizeOf(List<KeyValuePair<string, string>> val)
		{
			return SizeOf(val, Encoding.Unicode);
		}


		/// <summary>
		/// Each inner list carries its own four-byte count on top of the outer count.
		/// </summary>
		public static int SizeOf(List<List<KeyValuePair<string, string>>> val, Encoding encoding)
		{
			int size = 4;
			if (val != null)
			{
				foreach (List<KeyValuePair<string, string>> pair in val)
					size += SizeOf(pair, encoding);
			}
			return size;
		}

		public static int SizeOf(List<List<KeyValuePair<string, string>>> val)
		{
			return SizeOf(val, Encoding.Unicode);
		}


		/// <summary>
		/// SaveToStream writes a null geometry as a lone four-byte type id, hence 4.
		/// </summary>
		public static int SizeOf(Geometry g)
		{
			if (g != null)
				return g.StreamSize;
			return 4;
		}

		public static int SizeOf(List<string> val, Encoding encoding)
		{
			int size = 4;
			foreach (string s in val)
				size += SizeOf(s, encoding);
			return size;
		}

		public static int SizeOf(List<string> val)
		{
			return SizeOf(val, Encoding.Unicode);
		}

		/// <summary>
		/// Used for any list of geometries, such as curves or surfaces. Each element adds its full
		/// StreamSize, type id included, and elements are summed directly rather than through the
		/// null-aware overload above.
		/// </summary>
		public static int SizeOf<T>(List<T> val) where T : Geometry
		{
			int size = 4;
			foreach (T g in val)
				size += g.StreamSize;
			return size;
		}

		/// <summary>
		/// Each section adds a fixed 16 bytes plus the sizes of its RefDirections and RefLocation
		/// members.
		/// </summary>
		public static int SizeOf(List<NDAPI_ExtrusionSolid.ShellSection> val)
		{
			int size = 4;
			foreach (NDAPI_ExtrusionSolid.ShellSection g in val)
				size += 16 + SizeOf(g.RefDirections) + SizeOf(g.RefLocation);
			return size;
		}
		
		/// <summary>
		/// Every vertex counts as a fixed 48 bytes, whatever its content.
		/// </summary>
		public static int SizeOf(List<PolylineVertex> val)
		{
			int size = 4;
			foreach (PolylineVertex g in val)
			    size += 48;
			return size;
		}
		
		/// <summary>
		/// A horizontal element is six doubles, a vertical PI element a long and three doubles; a
		/// null element list is written as a zero count.
		/// </summary>
		public static int SizeOf(List<HorizontalAlignmentElement> val)
		{
			// Three horizontal elements, for example, give 4 + 3 * 48 = 148.
			return 4 + 48 * (val == null ? 0 : val.Count);
		}

		public static int SizeOf(List<VerticalAlignmentPIElement> val)
		{
			return 4 + 32 * (val == null ? 0 : val.Count);
		}

		/// <summary>
		/// A fixed 44 bytes, independent of the value passed in.
		/// </summary>
		public static int SizeOf(ExtrusionInfo val)
		{
		    return 44;
		}
	}

    /// <summary>
    /// Root of all geometries. The type id is set by the constructor and identifies the subclass on
    /// the wire.
    /// </summary>
    public abstract class Geometry : IStreaming
    {
        protected uint m_type;
        /// <summary>
        /// Every geometry's Encode writes this straight after the type id; it defaults to 0.
        /// </summary>
        protected int m_spatialAttributeTypeId = 0;
		/// <summary>
		/// Coordinate value used in place of a Z that was not given, as the two-dimensional circle
		/// constructors do.
		/// </summary>
		public const double UNDEFINED_COORDINATE = -999999;

		public Geometry( uint type ) { m_type = type; }

		public uint Type { get { return m_type; } }
        public int SpatialAttributeTypeId { get { return m_spatialAttributeTypeId; } set { m_spatialAttributeTypeId = value; } }
		/// <summary>
		/// Subclasses call this first and then append their own fields, so every encoded geometry
		/// starts with the type id and then the attribute id.
		/// </summary>
		virtual public void Encode( BinaryStream stream ) { stream.Write( m_type ); stream.Write(m_spatialAttributeTypeId); }
		/// <summary>
		/// Does not read the type id, because CreateFromStream has already consumed it to choose
		/// the subclass. Decode must therefore be reached only through that path, or after the
		/// caller has read the id itself.
		/// </summary>
		virtual public void Decode( BinaryStream stream ) { stream.Read(out m_spatialAttributeTypeId); }

		public abstract bool HasUndifinedZ { get; }
        public abstract int StreamSize { get; }

        #region static functions
        /// <summary>
		/// Create new geometry instance by propper geometry type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Geometry Create( GeometryType type )
		{
			// Any type without a case, including values cast from unknown ids, yields null.
			switch( type )
			{
				case GeometryType.Point: return new NDAPI_Point();
				case GeometryType.Polyline: return new NDAPI_Polyline();
				case GeometryType.Circle: return new NDAPI_Circle();
				case GeometryType.BoundedSurface: return new NDAPI_BoundedSurface();
				case GeometryType.TinSurface: return new NDAPI_TinSurface();
				case GeometryType.GridSurface: return new NDAPI_GridSurface();
				case GeometryType.MultiGeometry: return new NDAPI_MultiGeometry();
				case GeometryType.Annotation: return new NDAPI_Annotation();
				case GeometryType.DesignPoint: return new NDAPI_DesignPoint();
				case GeometryType.DesignCurve: return new NDAPI_DesignCurve();
				case GeometryType.ExtendedDesignCurve: return new NDAPI_ExtendedDesignCurve();
				case GeometryType.ExtrusionSolid: return new NDAPI_ExtrusionSolid();
				case GeometryType.BoundedSolid: return new NDAPI_BoundedSolid();
				case GeometryType.LineString: return new NDAPI_LineString();
				case GeometryType.MultiPoint: return new NDAPI_MultiPoint();
				case GeometryType.MultiCurve: return new NDAPI_MultiCurve();
				case GeometryType.MultiSurface: return new NDAPI_MultiSurface();
				case GeometryType.AlignmentDesignCurve: return new NDAPI_AlignmentDesignCurve();
				case GeometryType.Arc3P: return new NDAPI_Arc3P();
				case GeometryType.CompositeCurve: return new NDAPI_CompositeCurve();
				case GeometryType.NurbsCurve: return new NDAPI_NurbsCurve();
				case GeometryType.NurbsSurface: return new NDAPI_NurbsSurface();
				case GeometryType.Conic: return new NDAPI_Conic();
				case GeometryType.ParametricExtrusionSolid: return new NDAPI_ParametricExtrusionSolid();
				case GeometryType.ParametricSweepSolid: return new NDAPI_ParametricSweepSolid();
				default:
					return null;
			}
		}

		/// <summary>
		/// create new geomerty instance from stream
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static Geometry CreateFromStream( BinaryStream stream )
		{
			uint type = 0;
			// Reads the four-byte type id first. Create then picks the subclass, and its Decode
			// reads the remaining fields from the current position.
			stream.Read( out type );
			Geometry g = Create( (GeometryType)type );
			// When the id matches no subclass, nothing more is read and null is returned. This is
			// how a null written by SaveToStream comes back, provided 0 has no case in Create.
			if( g != null )
				g.Decode( stream );
			return g;
		}

		public static void SaveToStream(BinaryStream stream, Geometry geom)
		{
			// A null geometry is written as type id 0 with no other fields, matching the four
			// bytes counted by DataSize.SizeOf(Geometry).
			if( geom == null )
			{
				uint type = 0;
				stream.Write( type ); //primitive type
			}
			else
				geom.Encode( stream );
		}
		#endregion
	}

	/// <summary>
	/// Non-displayable Annotation with a point insertion point
	/// </summary>
	public class NDAPI_Annotation : Geometry
	{
		/// <summary>
		/// Text lines, each written as a string in list order after a count.
		/// </summary>
		public List<string> Texts;
		public string FontName;
		public HorizontalAlignment HorzAlignment;
		public VerticalAlignment VertAlignment;
		public double Height;
		public int Blocking;
		public List<double> ShiftSet;
		public List<NDAPI_Polyline> LocationCurves;
		/// <summary>
		/// Despite the singular name this is a list, written as a count followed by each point.
		/// </summary>
		public List<NDAPI_Point> InsertionPoint;
		public int ReferenceScale;
		/// <summary>
		/// Optional; a null leader is written as a bare type id 0.
		/// </summary>
		public NDAPI_Polyline Leader;

		public enum HorizontalAlignment : byte
		{
			HA_Left,
			HA_Center,
			HA_Right
		}

		public enum VerticalAlignment : byte
		{
			VA_Top,
			VA_Middle,
			VA_Bottom,
			VA_BaseLine
		}

		/// <summary>
		/// Starts with empty lists, left and baseline alignment, height 1 and no leader. FontName
		/// stays null.
		/// </summary>
		public NDAPI_Annotation()
			:
			base( (UInt32)GeometryType.Annotation )
		{
			Texts = new List<string>();
			HorzAlignment = HorizontalAlignment.HA_Left;
			VertAlignment = VerticalAlignment.VA_BaseLine;
			Height = 1;
			Blocking = 0;
			ShiftSet = new List<double>();
			LocationCurves = new List<NDAPI_Polyline>();
			InsertionPoint = new List<NDAPI_Point>();
			ReferenceScale = 0;
			Leader = null;
		}

		public override bool HasUndifinedZ { get { return false; } }

        public override int StreamSize
        {
            get
            {
                // The constant 2 covers the two alignment enums, which are written as one byte
                // each. The terms follow the same order as Encode.
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(Texts) + DataSize.SizeOf(FontName) + 
					2 + DataSize.SizeOf(Height) + DataSize.SizeOf(Blocking) + DataSize.SizeOf(ShiftSet) + 
					DataSize.SizeOf<NDAPI_Polyline>(LocationCurves) + DataSize.SizeOf<NDAPI_Point>(InsertionPoint) + 
					DataSize.SizeOf(ReferenceScale) + DataSize.SizeOf(Leader);
            }
        }

		public void AddText( String text )
		{
			Texts.Add( text );
		}

		public void AddShift( double shift )
		{
			ShiftSet.Add( shift );
		}

		public void AddLocationCurve( NDAPI_Polyline loc )
		{
			LocationCurves.Add( loc );
		}

		public void AddInsertionPoint( NDAPI_Point loc )
		{
			InsertionPoint.Add( loc );
		}

		/// <summary>
		/// The field order here must match Decode exactly, because the stream carries no field
		/// names.
		/// </summary>
		public override void Encode( BinaryStream stream)
		{
			base.Encode(stream);
			//Texts
			stream.Write(Texts.Count);
			foreach( string s in Texts)
				stream.Write(s);
			//font name
			stream.Write(FontName);

			//horizontal alignment
			stream.Write((byte)HorzAlignment);
			//vertical alignment
			stream.Write((byte)VertAlignment);
			//height of text
			stream.Write(Height);
			//blocking
			stream.Write(Blocking);
			//shift sets
			stream.Write(ShiftSet.Count);
			foreach (double d in ShiftSet)
				stream.Write(d);
			//location curves
			stream.Write(LocationCurves.Count);
			foreach (NDAPI_Polyline pl in LocationCurves)
				SaveToStream(stream, pl);
			//insertion points
			stream.Write(InsertionPoint.Count);
			foreach (NDAPI_Point pt in InsertionPoint)
				SaveToStream(stream, pt);
			//reference scale
			stream.Write(ReferenceScale);
			//leader
			SaveToStream(stream, Leader);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

			// Lists are cleared before refilling, so decoding into a reused instance replaces
			// their contents rather than appending to them.
			Texts.Clear();
			//Texts
			int count;
			stream.Read(out count);
			string str;
			for(int i = 0; i < count; ++i )
			{
				stream.Read(out str);
				Texts.Add(str);
			}
			//font name
			stream.Read(out FontName);

			byte b;
			//horizontal alignment
			stream.Read(out b);
			HorzAlignment = (HorizontalAlignment)b;
			//vertical alignment
			stream.Read(out b);
			VertAlignment = (VerticalAlignment)b;
			//height of text
			stream.Read(out Height);
			//blocking
			stream.Read(out Blocking);
			//Shift set
			ShiftSet.Clear();
			stream.Read(out count);
			double d;
			for(int i = 0; i < count; ++i)
			{
				stream.Read(out d);
				ShiftSet.Add(d);
			}
			//location curves
			LocationCurves.Clear();
			stream.Read(out count);
			for (int i = 0; i < count; ++i)
				LocationCurves.Add((NDAPI_Polyline)Geometry.CreateFromStream(stream));
			//insertion points
			InsertionPoint.Clear();
			stream.Read(out count);
			for (int i = 0; i < count; ++i)
				InsertionPoint.Add((NDAPI_Point)CreateFromStream(stream));
			//reference scale
			stream.Read(out ReferenceScale);
			//leaer
			Leader = (NDAPI_Polyline)Geometry.CreateFromStream(stream);
		}
	}
}
