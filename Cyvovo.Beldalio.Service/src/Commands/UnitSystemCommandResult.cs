/*
 * Holds a conversion reply: the converted values, the active unit system, foot type and distance
 * type, and an error code. Encode writes the count and each double, then the three enums as uints,
 * and the error code last. Decode reads that order into locals and assigns the properties only
 * after every read.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// The result of the <see cref="UnitSystemCommand"/>
    /// </summary>
    public class UnitSystemCommandResult : ICommandResult
    {
        #region Fields
        private List<double> m_valuesConverted;
        #endregion

        #region API/SPI
        public UnitSystemCommandResult()
        {
            // Until decoded, the error code is -100 and each enum holds its Unknown member.
            ErrorCode = -100;

            UnitSystem = UnitSystem.Unknown;
            FootType = FootType.Unknown;
            DistanceType = DistanceType.UnknownDistanceUnit;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ValuesConverted.Count);

            foreach (var v in ValuesConverted)
                stream.Write(v);

            stream.Write((uint) UnitSystem);
            stream.Write((uint) FootType);
            stream.Write((uint) DistanceType);
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            // The list is cleared before reading, so decoding into a reused result replaces values
            // rather than appending them; a non-positive count leaves it empty.
            ValuesConverted.Clear();
            int n;
            stream.Read(out n);
            for (int i=0; i<n; i++)
            {
                double d;
                stream.Read(out d);
                ValuesConverted.Add(d);
            }

            int errorCode = 0;
            uint outputUnitSystem = 0;
            uint outputFootType = 0;
            uint outputDistanceType = 0;

            stream.Read(out outputUnitSystem);
            stream.Read(out outputFootType);
            stream.Read(out outputDistanceType);
            stream.Read(out errorCode);

            // Casting from uint does not check range, so values outside each enum's members
            // survive as raw numbers.
            UnitSystem = (UnitSystem)outputUnitSystem;
            FootType = (FootType)outputFootType;
            DistanceType = (DistanceType)outputDistanceType;
            ErrorCode = errorCode;
        }
        
        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// The currrent active main unit system.
        /// </summary>
        public UnitSystem UnitSystem { get; set; }

        /// <summary>
        /// The currrent active sub unit system.
        /// </summary>
        public FootType FootType { get; set; }

        /// <summary>
        /// The distance distance type.
        /// </summary>
        public DistanceType DistanceType { get; set; }


        public List<double> ValuesConverted
        {
            get
            {
                // Created lazily, so Encode and Decode can use the list without a null check, even
                // after null was assigned.
                return m_valuesConverted ?? (m_valuesConverted = new List<double>());
            }

            set { m_valuesConverted = value; }
        }
        #endregion
    }
}
