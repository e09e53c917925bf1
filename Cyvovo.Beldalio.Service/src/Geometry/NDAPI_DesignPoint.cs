/*
 * Point that also carries design data linking it to a design curve: an input flag, a feature set
 * id, two indexes, a method code and four measurements. Its fields are appended after everything
 * the base point writes, and Decode reads them back in the same order. Encode, Decode and
 * StreamSize must therefore be changed together.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_DesignPoint : NDAPI_Point
	{
		public bool UseAsInput;
		public int FeatureID; //FeatureID is the created feature set id in Feature Set Manager.
		public short ElementSequenceNumber; //It is an index of alignment element in design curve.
		public short FeatureAttributeNumber;
		public short Method;
		public double ConnectedLength;	//length along design curve
		public double DistanceToDesignCurve;
		public double HorizontalAngle;	//Angle of alignment element relative to east axis (X-axis)
		public double Slope;

		public NDAPI_DesignPoint( bool useAsInput, int fId, short elSeqNumber, short fAttrNumber, short medthod, 
			double connectedLen, double disToDesignCurve, double horzAng, double slope)
			:
			base()
		{
			// Overwrites the type id set by the point constructor, so that Encode writes
			// DesignPoint and CreateFromStream rebuilds this class rather than a plain point.
			m_type = (uint)GeometryType.DesignPoint;
			UseAsInput = useAsInput;
			FeatureID = fId;
			ElementSequenceNumber = elSeqNumber;
			FeatureAttributeNumber = fAttrNumber;
			Method = medthod;
			ConnectedLength = connectedLen;	//length along design curve
			DistanceToDesignCurve = disToDesignCurve;
			HorizontalAngle = horzAng;	//Angle of alignment element relative to east axis (X-axis)
			Slope = slope;
		}

		/// <summary>
		/// All design fields default to false or zero.
		/// </summary>
		public NDAPI_DesignPoint()
			:
			this( false, 0, 0, 0, 0, 0, 0, 0, 0 )
		{
		}

        public override int StreamSize
        {
            get
            {
                // The short fields resolve to the int overload of DataSize.SizeOf, so each is
                // counted as 4 bytes. The extra bytes over the base point are 1 + 4 + 3 * 4 + 4 *
                // 8 = 49.
                return base.StreamSize + DataSize.SizeOf(UseAsInput) + DataSize.SizeOf(FeatureID) + DataSize.SizeOf(ElementSequenceNumber) +
                    DataSize.SizeOf(FeatureAttributeNumber) + DataSize.SizeOf(Method) + DataSize.SizeOf(ConnectedLength) + DataSize.SizeOf(DistanceToDesignCurve) +
                    DataSize.SizeOf(HorizontalAngle) + DataSize.SizeOf(Slope);
            }
        }
        
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write( UseAsInput);
            stream.Write(FeatureID);
            stream.Write(ElementSequenceNumber);
            stream.Write(FeatureAttributeNumber);
            stream.Write(Method);
            stream.Write(ConnectedLength);
            stream.Write(DistanceToDesignCurve);
            stream.Write(HorizontalAngle);
            stream.Write(Slope);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read( out UseAsInput);
            stream.Read( out FeatureID);
            stream.Read( out ElementSequenceNumber);
            stream.Read( out FeatureAttributeNumber);
            stream.Read( out Method);
            stream.Read( out ConnectedLength);
            stream.Read( out DistanceToDesignCurve);
            stream.Read( out HorizontalAngle);
            stream.Read( out Slope);
        }
	}
}
