/*
 * Serializes a geometry type tag followed by a list of string key/value attributes to and from a
 * BinaryStream. Encode writes the type as a uint, the attribute count as an int, and then each key
 * and value as a string. Decode reads the same fields in the same order, so the two methods must
 * change together.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    /// <summary>
    /// Container for geomtric objects in NDApi
    /// </summary>
    public class GeometryWithAttributesBase : IStreaming
    {
      
        protected GeometryWithAttributesBase()
        {
            Attributes = new List<KeyValuePair<string, string>>();
        }

        protected GeometryWithAttributesBase(List<KeyValuePair<string, string>> attributes)
        {
            // A null list is replaced by an empty one, so Encode and Decode can use Attributes
            // without checking for null.
            Attributes = attributes ?? new List<KeyValuePair<string, string>>();
        }

        public virtual void Encode(BinaryStream stream)
        {
            //write the type info
            stream.Write((uint)GeometryType);

            //write the number of attributes in this geometry
            stream.Write(Attributes.Count);
            foreach (KeyValuePair<string, string> attribute in Attributes)
            {
                stream.Write(attribute.Key);
                stream.Write(attribute.Value);
            }
        }

        public virtual void Decode(BinaryStream stream)
        {
            uint temp;
            stream.Read(out temp);
            GeometryType = (GeometryType)temp;
            // Clearing first makes the decoded attributes replace any attributes already held
            // instead of adding to them.
            Attributes.Clear();
            int attributesCount;
            stream.Read(out attributesCount);
            for (int i = 0; i < attributesCount; i++)
            {
                string key;
                stream.Read(out key);
                string value;
                stream.Read(out value);
                Attributes.Add(new KeyValuePair<string, string>(key, value));
            }
        }

        public List<KeyValuePair<string, string>> Attributes { get; set; }

        public GeometryType GeometryType { get; internal set; }
    }
}
