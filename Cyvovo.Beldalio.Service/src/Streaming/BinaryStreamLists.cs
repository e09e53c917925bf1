/*
 * Extension methods that carry lists on a BinaryStream as an int count followed by the items, in
 * order. Lists of IStreaming items write each item through its own Encode, and string lists write
 * each string with stream.Write. Both readers go through the delegate-based ReadList, which reads
 * the count and then calls the item reader that many times. A list therefore reads back correctly
 * only with the reader that matches the writer used for it.
 */
using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Streaming
{
    /// <summary>
    /// Lists on the wire: an int count, then each item. A null list is written as an empty one.
    /// </summary>
    public static class BinaryStreamLists
    {
        public static BinaryStream WriteList<T>(this BinaryStream stream, List<T> items) where T : IStreaming
        {
            stream.Write(items == null ? 0 : items.Count);
            if (items != null)
                foreach (T item in items)
                    item.Encode(stream);
            return stream;
        }

        public static List<T> ReadList<T>(this BinaryStream stream) where T : IStreaming, new()
        {
            // Each slot gets a fresh item from the parameterless constructor, which Decode then
            // fills from the stream, so items come back in the order WriteList wrote them.
            return ReadList(stream, s => { T item = new T(); item.Decode(s); return item; });
        }

        public static BinaryStream WriteList(this BinaryStream stream, List<string> items)
        {
            stream.Write(items == null ? 0 : items.Count);
            if (items != null)
                foreach (string item in items)
                    stream.Write(item);
            return stream;
        }

        public static List<string> ReadStringList(this BinaryStream stream)
        {
            return ReadList(stream, s => { string item; s.Read(out item); return item; });
        }

        /// <summary>
        /// A count of zero or less gives an empty list, since the loop does not run. The count
        /// comes straight from the stream, so it must have been written as an int just before the
        /// items.
        /// </summary>
        public static List<T> ReadList<T>(this BinaryStream stream, Func<BinaryStream, T> readItem)
        {
            int count;
            stream.Read(out count);
            List<T> items = new List<T>();
            for (int i = 0; i < count; ++i)
                items.Add(readItem(stream));
            return items;
        }
    }
}
