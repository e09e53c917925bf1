using Cyvovo.Beldalio.Service.Streaming;
using System.Runtime.CompilerServices;

namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Geometry;
    using Cyvovo.Beldalio.Service.Streaming;

    /// <summary>
    /// The result of the <see cref="TessellateExtrusionCommand"/>. The triangle data is put into the <see cref="Triangles"/> property.
    /// </summary>
    public class TessellateExtrusionCommandResult : ICommandResult
    {
        #region API

        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// The result geometry of the command.
        /// </summary>
        public TriangleSet Triangles { get; set; } = new TriangleSet();
        
        /// <summary>
        /// ErrorCode comes first, then the triangle set. Triangles must not be null when encoding.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(this.ErrorCode);
            Triangles.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            ErrorCode = i;
            // A fresh TriangleSet is decoded and then assigned, so the previous set is replaced
            // rather than merged.
            var triangles = new TriangleSet();
            triangles.Decode(stream);
            this.Triangles = triangles;
        }

        #endregion
    }
}
