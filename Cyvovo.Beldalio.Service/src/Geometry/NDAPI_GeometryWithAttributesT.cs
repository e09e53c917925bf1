using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    /// <summary>
    /// Container for geomtric objects in NDApi
    /// </summary>
    public class NDAPI_GeometryWithAttributesT<T> : GeometryWithAttributesBase  where T :Geometry, new()
    {
        /// <summary>
        /// Geometry is never left null. GeometryType is taken from the new T's Type.
        /// </summary>
        public NDAPI_GeometryWithAttributesT()
        {
            Geometry = new T();
            GeometryType = (GeometryType) Geometry.Type;
        }

        public NDAPI_GeometryWithAttributesT(T geometry, List<KeyValuePair<string, string>> attributes)
            : base(attributes)
        {
            // A null geometry is replaced by a fresh T, so GeometryType can always be read.
            Geometry = geometry ?? new T();
            GeometryType = (GeometryType)Geometry.Type;
        }

        /// <summary>
        /// Decode relies on this order: geometry bytes first, then attributes.
        /// </summary>
        public override void Encode(BinaryStream stream)
        {
            // first encode the geometry data
            Geometry.Encode(stream);
            // then encode the attributes
            base.Encode(stream);
        }

        /// <summary>
        /// Decodes into the existing Geometry instance, so the stream must hold data for a T.
        /// </summary>
        public override void Decode(BinaryStream stream)
        {
            // first decode the geometry data 
            Geometry.Decode(stream);
            // then decode the attributes
            base.Decode(stream);
        }

        public T Geometry { get; set; }
    }
}
