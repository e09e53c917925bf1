using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Tessellates an extrusion solid into triangles. The triangle data is put into the result's Triangles property.
    /// </summary>
    public class TessellateExtrusionCommand : BeldalioCommandBase
    {
        #region Fields

        private readonly TessellateExtrusionCommandResult m_result = new TessellateExtrusionCommandResult();

        #endregion

        #region SPI

        /// <summary>
        /// The extrusion solid which shall be tessellated into triangles.
        /// </summary>
        public NDAPI_ExtrusionSolid Extrusion { get; set; } = new NDAPI_ExtrusionSolid();

        /// <summary>
        /// Defines the quality or precision of the resulting tessellation.
        /// </summary>
        public double ChordHeight { get; set; }

        /// <summary>
        /// Defines if the triangles should be filled completely or just the outer regions.
        /// </summary>
        public bool FillEnds { get; set; }

        /// <summary>
        /// There is no null check, and the result is never written to the stream.
        /// </summary>
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result => m_result;

        public override CommandIds CommandId => CommandIds.TESSELLATE_EXTRUSION;

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // ChordHeight and FillEnds come before the solid. Decode reads them in this order
            // before it rebuilds the geometry.
            stream.Write(ChordHeight);
            stream.Write(this.FillEnds);
            // Encoding fails if Extrusion is null.
            Extrusion.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            double d;
            stream.Read(out d);
            ChordHeight = d;
            bool b;
            stream.Read(out b);
            FillEnds = b;
            // The geometry type is taken from the stream. If the stream holds some other geometry,
            // the 'as' cast leaves Extrusion null.
            Extrusion = Geometry.Geometry.CreateFromStream(stream) as NDAPI_ExtrusionSolid;
        }

        #endregion
    }
}
