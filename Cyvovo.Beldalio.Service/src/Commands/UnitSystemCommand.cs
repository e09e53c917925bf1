/*
 * Carries a list of distance values with a source and a target DistanceType, plus a result that
 * returns converted values and unit settings. Encode writes the base part, the value count and
 * each double, the two types as uints, and then the whole result. Decode reads the same layout
 * back into this instance and its existing result object.
 */
#region Imports

using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

#endregion

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// The command that is used to perform all distance unit conversions and 
    /// detemine the active unit system (<see cref="UnitSystem"/> 
    /// and foot type (<see cref="FootType"/>)
    /// </summary>
    public class UnitSystemCommand : BeldalioCommandBase
    {
        #region API/SPI

        /// <summary>
        /// List of the values to convert.
        /// </summary>
        public List<double> ValuesForConversion
        {
            get
            {
                // Created on first read, so the getter never returns null, even after null is
                // assigned through the setter.
                return m_valuesForConversion ?? (m_valuesForConversion = new List<double>());
            }

            set { m_valuesForConversion = value; }
            
        }

        /// <summary>
        /// Input unit.
        /// </summary>
        public DistanceType FromType { get; set; }

        public DistanceType ToType { get; set; }

        public UnitSystemCommand()
        {
            // Both types start as UnknownDistanceUnit until a caller or Decode sets them.
            FromType = DistanceType.UnknownDistanceUnit;

            ToType = DistanceType.UnknownDistanceUnit;

            m_result = new UnitSystemCommandResult();
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.UNIT_SYSTEM;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(ValuesForConversion.Count);
            foreach (var v in ValuesForConversion)
                stream.Write(v);

            stream.Write((uint) FromType);
            stream.Write((uint) ToType);
            m_result.Encode(stream);
        }
        
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int n;
            stream.Read(out n);
            // Clear empties the current list object in place, so a list a caller assigned through
            // the setter is itself refilled; a non-positive count leaves it empty.
            ValuesForConversion.Clear();
            for (int i=0; i<n;i++)
            {
                double d;
                stream.Read(out d);
                ValuesForConversion.Add(d);
            }

            uint inputDistanceType = 0;
            uint inputFootType = 0;
            stream.Read(out inputDistanceType);
            stream.Read(out inputFootType);
            FromType = (DistanceType)inputDistanceType;
            // The second uint read, though named inputFootType, is the value Encode wrote from
            // ToType, and it is cast back to DistanceType.
            ToType = (DistanceType) inputFootType;
            m_result.Decode(stream);
        }

        #endregion

        #region Fields

        private List<double> m_valuesForConversion;

        private readonly UnitSystemCommandResult m_result;

        #endregion
    }
}
