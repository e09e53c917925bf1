/*
 * Base for surfaces that adds an optional texture, streamed right after the base geometry data.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public abstract class NDAPI_Surface : Geometry
    {
		private Texture m_texture = null;

		public NDAPI_Surface(uint type)
			: base(type)
		{ }

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);

            Texture.WriteToStream(m_texture, stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

            // Decoding replaces any texture already assigned with the one read from the stream.
            m_texture = Texture.CreateFromStream(stream);
		}

        public Texture Texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }
	}
}
