using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;
namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_CompositeGeometryWithAttributes : IStreaming
	{
		public NDAPI_CompositeGeometryWithAttributes()
		{
		    Geometries = new List<GeometryWithAttributesBase>();
        }

		public void Encode( BinaryStream stream )
		{
			stream.Write( Geometries.Count );
			foreach( GeometryWithAttributesBase g in Geometries )
				g.Encode( stream );
		}

		public void Decode( BinaryStream stream )
		{
			Geometries.Clear();
			int count;
			stream.Read( out count );

			for( int i = 0; i < count; ++i )
			{
				// Items the factory cannot build are skipped, so Geometries can end up shorter
				// than the count read.
				GeometryWithAttributesBase obj = NDAPI_GeometryWithAttributesTFactory.CreateFromStream( stream );
				if( obj != null )
					Geometries.Add( obj );
			}
		}
        
		public List<GeometryWithAttributesBase> Geometries { get; set; }        
	}
}
