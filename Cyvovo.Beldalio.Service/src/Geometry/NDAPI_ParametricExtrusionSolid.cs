/*
 * Serializes a solid as the base header followed by two ExtrusionInfo sections, inner first and
 * then outer; Encode and Decode must keep that order, and StreamSize adds up the same parts.
 */
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	/// <summary>
	/// Solid defined by inner and outer extrusion section parameters rather than explicit geometry.
	/// </summary>
	public class NDAPI_ParametricExtrusionSolid : NDAPI_Solid
	{
		public NDAPI_ParametricExtrusionSolid()
            : base(65540u)
		{ 
			// Both sections are created here because Encode and Decode call into them directly and
			// expect them to be non-null.
			InnerSection = new ExtrusionInfo();
			OuterSection = new ExtrusionInfo();
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

			InnerSection.Encode(stream);
			OuterSection.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

			// Decoding fills the existing section objects rather than assigning new ones.
			InnerSection.Decode(stream);
			OuterSection.Decode(stream);
		}

		public override bool HasUndifinedZ
		{
			get { return false; }
		}

		public override int StreamSize
		{
			get {
				return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(InnerSection) + DataSize.SizeOf(OuterSection);
			}
		}

		public ExtrusionInfo InnerSection
		{
			get; set;
		}

		public ExtrusionInfo OuterSection
		{
			get; set;
		}

	}
}
