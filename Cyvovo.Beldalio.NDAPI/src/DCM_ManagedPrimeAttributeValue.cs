/*
 * Holds one attribute value as a set of typed fields, one per supported type, plus a ValueType
 * tag.
 */
using System;

namespace Cyvovo.Beldalio.NDAPI
{
    public class DCM_ManagedPrimeAttributeValue
    {
		public DCM_ManagedPrimeAttributeValue()
		{
			IntValue = 0;
			DoubleValue = 0.0;
			BoolValue = false;
			// Empty string rather than null, so a new instance never starts with a null
			// StringValue.
			StringValue = "";
			ValueType = DCM_ManagedPrimeAttributeValueType.UNDEFINED_ATTRIBUTE_T;
		}

		public int IntValue;
		public double DoubleValue;
		public bool BoolValue;
		public String StringValue;
		public DCM_ManagedPrimeAttributeValueType ValueType;
	}
}
