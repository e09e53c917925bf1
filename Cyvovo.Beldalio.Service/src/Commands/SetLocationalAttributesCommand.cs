/*
 * Sends locational attributes grouped per feature, with each entry pairing a FeatureId with a list
 * of LocationalAttributeBase objects. Encode writes the entry count, then for each entry its
 * FeatureId, its attribute count and each attribute. Decode rebuilds the list from that nested
 * layout. The result is not part of this stream.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    using System;
    using System.Collections.Generic;
    using Cyvovo.Beldalio.Service.LocationalAttributes;

    public class SetLocationalAttributesCommand : BeldalioCommandBase
    {
        #region API

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            if (invokerStrategy == null) throw new ArgumentNullException(nameof(invokerStrategy));

            invokerStrategy.Invoke(this);
        }

        public override CommandIds CommandId => CommandIds.SET_LOCATIONAL_ATTRIBUTES_COMMAND;

        public List<Tuple<FeatureId, List<LocationalAttributeBase>>> LocationalAttributes { get; set; } = new List<Tuple<FeatureId, List<LocationalAttributeBase>>>();

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.LocationalAttributes.Count);
            foreach (Tuple<FeatureId, List<LocationalAttributeBase>> attribute in LocationalAttributes)
            {
                attribute.Item1.Encode(stream);
                stream.Write(attribute.Item2.Count);

                foreach (LocationalAttributeBase subAttribute in attribute.Item2)
                {
                    subAttribute.Encode(stream);
                }
            }
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int count;
            stream.Read(out count);
            // Clearing first makes Decode replace earlier contents rather than append to them; a
            // zero or negative count leaves the list empty.
            this.LocationalAttributes.Clear();
            for (int i = 0; i < count; ++i)
            {
                FeatureId featureId = new FeatureId();
                featureId.Decode(stream);
                int subCount;
                stream.Read(out subCount);
                var attributeList = new List<LocationalAttributeBase>();

                for (int u = 0; u < subCount; u++)
                {
                    // Attributes for which CreateFromStream returns null are dropped, so a list
                    // may hold fewer items than subCount. For example, 3 announced with one null
                    // yields 2 items, and a later Encode writes 2.
                    var subAttribute = LocationalAttributeBase.CreateFromStream(stream);
                    if (subAttribute != null)
                        attributeList.Add(subAttribute);
                }

                this.LocationalAttributes.Add(new Tuple<FeatureId, List<LocationalAttributeBase>>(featureId, attributeList));
            }
        }

        public override ICommandResult Result { get; } = new SetLocationalAttributesCommandResult();
        #endregion
    }
}
