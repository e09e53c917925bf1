/*
 * Rebuilds a geometry-with-attributes wrapper from a binary stream by reading a type code, picking
 * the matching generic wrapper type and letting that wrapper decode the rest of the record.
 * CreateFromStream is the only entry point, and Create is the private mapping from a code to an
 * empty instance.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public static class NDAPI_GeometryWithAttributesTFactory
	{
		/// <summary>
		/// The uint read first is the type code, so the wrapper's Decode gets the stream positioned
		/// just after it. For an unrecognised code the method returns null and reads nothing more,
		/// leaving the rest of that record in the stream, so callers have to handle a null result.
		/// </summary>
		internal static GeometryWithAttributesBase CreateFromStream( BinaryStream stream )
		{
            uint type;
            stream.Read(out type);

			GeometryWithAttributesBase p = Create((GeometryType)type);
			if (p == null)
			{
			}
			else
			{
				p.Decode(stream);
			}

            return p;
		}

		/// <summary>
		/// Maps each known GeometryType to a new, undecoded NDAPI_GeometryWithAttributesT of the
		/// matching geometry class. A value cast from the raw uint that matches no case, including
		/// one outside the enum's named values, falls to default and yields null. A geometry class
		/// with no case here therefore always decodes to null through this factory.
		/// </summary>
		private static GeometryWithAttributesBase Create( GeometryType type )
		{
			switch (type)
			{
				case GeometryType.Point:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_Point>();
				case GeometryType.Polyline:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_Polyline>();
				case GeometryType.Circle:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_Circle>();
				case GeometryType.BoundedSurface:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_BoundedSurface>();
				case GeometryType.TinSurface:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_TinSurface>();
				case GeometryType.GridSurface:
					return new NDAPI_GeometryWithAttributesT<NDAPI_GridSurface>();
				case GeometryType.MultiGeometry:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_MultiGeometry>();
				case GeometryType.Annotation:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_Annotation>();
                case GeometryType.DesignPoint:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_DesignPoint>();
                case GeometryType.DesignCurve:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_DesignCurve>();
                case GeometryType.ExtendedDesignCurve:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_ExtendedDesignCurve>();
				case GeometryType.ExtrusionSolid:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_ExtrusionSolid>();
				case GeometryType.BoundedSolid:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_BoundedSolid>();
				case GeometryType.LineString:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_LineString>();
				case GeometryType.MultiPoint:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_MultiPoint>();
				case GeometryType.MultiCurve:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_MultiCurve>();
				case GeometryType.MultiSurface:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_MultiSurface>();
				case GeometryType.ParametricExtrusionSolid:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_ParametricExtrusionSolid>();
                case GeometryType.ParametricSweepSolid:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_ParametricSweepSolid>();
				case GeometryType.NurbsCurve:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_NurbsCurve>();
                case GeometryType.NurbsSurface:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_NurbsSurface>();
				case GeometryType.Conic:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_Conic>();
				case GeometryType.Arc3P:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_Arc3P>();
				case GeometryType.CompositeCurve:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_CompositeCurve>();
				case GeometryType.AlignmentDesignCurve:
                    return new NDAPI_GeometryWithAttributesT<NDAPI_AlignmentDesignCurve>();
				default:
					break;
			}

            return null;
		}
	}
}
