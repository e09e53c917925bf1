using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Tessellates a bounded surface into triangles. The triangle data is put into the result's Triangles property.
    /// </summary>
    public class TriangulateBoundedSurfaceCommand : BeldalioCommandBase
    {
        #region Fields

        private readonly TriangulateBoundedSurfaceCommandResult m_result = new TriangulateBoundedSurfaceCommandResult();

        #endregion

        #region SPI

        /// <summary>
        /// The bounded surface which shall be tessellated into triangles.
        /// </summary>
        public NDAPI_BoundedSurface Surface { get; set; } = new NDAPI_BoundedSurface();

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result => m_result;

        public override CommandIds CommandId => CommandIds.TRIANGULATE_BOUNDEDSURFACE;

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Only the surface geometry follows the base header. The result does not travel with
            // this command.
            Surface.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // The 'as' cast gives null when the stream holds a geometry that is not a bounded
            // surface.
            Surface = Geometry.Geometry.CreateFromStream(stream) as NDAPI_BoundedSurface;
        }

        #endregion
    }
}
