namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Geometry;
    using Cyvovo.Beldalio.Service.Streaming;

    /// <summary>
    /// The result of the <see cref="TriangulateBoundedSurfaceCommand"/>. The triangle data is put into the <see cref="Triangles"/> property.
    /// </summary>
    public class TriangulateBoundedSurfaceCommandResult : ICommandResult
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
        /// Order is ErrorCode, then triangles, and Decode mirrors it. Triangles must be non-null
        /// when encoding.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            Triangles.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            ErrorCode = i;
            // Decoding into a new set replaces the old triangles instead of adding to them.
            var triangles = new TriangleSet();
            triangles.Decode(stream);
            this.Triangles = triangles;
        }

        #endregion
    }
}
