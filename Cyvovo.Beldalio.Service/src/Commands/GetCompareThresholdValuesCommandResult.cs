/*
 * Carries the reply of the compare-threshold query, four double thresholds and an integer error
 * code, serialized in a fixed order so that Decode on one side reads back exactly what Encode
 * wrote on the other.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetCompareThresholdValues command.
    /// </summary>
    public class GetCompareThresholdValuesCommandResult : ICommandResult
    {
        #region Constructor

        /// <summary>
        /// Field initializers run before this body, so a new instance holds -1.0 in all four
        /// doubles but an error code of 0, which overrides the -1 initializer.
        /// </summary>
        public GetCompareThresholdValuesCommandResult()
        {
            m_ErrorCode = 0;
        }
        #endregion // Constructor

        #region IStreaming members

        /// <summary>
        /// Writes the four doubles and then the error code. The error code comes last here, so
        /// Decode must read it last too, and any new field has to go at the same position in both
        /// methods.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(m_compareLengthThreshold);
            stream.Write(m_compareCoordinateThreshold);
            stream.Write(m_compareHeightThreshold);
            stream.Write(m_compareDefaultLength);
            stream.Write(m_ErrorCode);
        }

        /// <summary>
        /// Reads the values back in the order Encode wrote them. Because all four values are
        /// doubles, swapping two reads would silently give one threshold another's value.
        /// </summary>
        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_compareLengthThreshold);
            stream.Read(out m_compareCoordinateThreshold);
            stream.Read(out m_compareHeightThreshold);
            stream.Read(out m_compareDefaultLength);
            stream.Read(out m_ErrorCode);
        }

        #endregion // IStreaming members

        #region Public properties

        /// <summary>
        /// Compare length threshold.
        /// </summary>
        public double CompareLengthThreshold
        {
            get { return m_compareLengthThreshold; }
            set { m_compareLengthThreshold = value; }
        }

        /// <summary>
        /// Compare coordinate threshold.
        /// </summary>
        public double CompareCoordinateThreshold
        {
            get { return m_compareCoordinateThreshold; }
            set { m_compareCoordinateThreshold = value; }
        }

        /// <summary>
        /// Compare height threshold.
        /// </summary>
        public double CompareHeightThreshold
        {
            get { return m_compareHeightThreshold; }
            set { m_compareHeightThreshold = value; }
        }

        /// <summary>
        /// Compare default length.
        /// </summary>
        public double CompareDefaultLength
        {
            get { return m_compareDefaultLength; }
            set { m_compareDefaultLength = value; }
        }

        /// <summary>
        /// Error code.
        /// </summary>
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #endregion // Public properties

        #region Private variables

        /// <summary>
        /// The -1.0 starting values stay in the result until a Decode or a setter replaces them.
        /// </summary>
        private double m_compareLengthThreshold = -1.0;
        private double m_compareCoordinateThreshold = -1.0;
        private double m_compareHeightThreshold = -1.0;
        private double m_compareDefaultLength = -1.0;
        private int m_ErrorCode = -1;

        #endregion // Private variables

    } // GetCompareThresholdValuesCommandResult
}
