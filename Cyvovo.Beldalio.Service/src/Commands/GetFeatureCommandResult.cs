/*
 * Carries the feature data returned by a feature query, either inline in the message or through a
 * temporary file named by FileResult. Encode always writes the error code and the FileResult
 * string to the stream. When FileResult is non-blank, the features and task-to-feature-id groups
 * go to that file instead, and Decode reads them back from it and then deletes it. Because the
 * decoder chooses its mode from the FileResult value it reads, no separate flag is needed. Each
 * FeatureInfo streams its own id, encoded id, attributes, geometry and render-info lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;
using Cyvovo.Beldalio.Service.Geometry;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetFeature command.
    /// </summary>
    public class GetFeatureCommandResult : ICommandResult
    {
		/// <summary>
		/// Maximum stream size, server limit to 100 MB.
		/// </summary>
		public const int MaxStreamSize = 1024 * 1024 * 100;
		/// <summary>
		/// Contains the result if the FeatureType is MODE_GET_FEATUREIDS_OF_SELECTED_TASK or MODE_GET_FEATUREIDS_OF_SELECTED_TASK_AND_SUBTASK.
		/// </summary>
		public List<KeyValuePair<string, List<Int32>>> FeatureIds;

		/// <summary>
		/// Contains the feature list info.
		/// </summary>
		public List<FeatureInfo> FeatureInfoList { get { return m_featureInfoList; } }
		
		/// <summary>
		///  Contains the error code, in case the command cannot be executed.
		/// </summary>
		public int ErrorCode { get; set; }
		
		/// <summary>
		/// Exposed read-only through FeatureInfoList and kept across Decode calls; it is cleared
		/// before each fill.
		/// </summary>
		protected List<FeatureInfo> m_featureInfoList = new List<FeatureInfo>();
		
		/// <summary>
		/// If not empty string then the result for the command can be found in a local tmp file.
		/// </summary>
		public string FileResult;

		/// <summary>
		/// Clears the result.
		/// </summary>
		public void Reset()
		{
			// Puts the object back into a success state with no features, no id groups and inline
			// mode.
			ErrorCode = 0;
			m_featureInfoList.Clear();
			FeatureIds = null;
			FileResult = null;
		}

        #region Constructor

        public GetFeatureCommandResult()
        {
        }
        #endregion // Constructor

        #region IStreaming members

        /// <summary>
        /// In file mode each feature gets a length prefix followed by its bytes, so the reader can
        /// rebuild each feature from its own buffer. The id groups go as a count followed by one
        /// length-prefixed block that holds all groups.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            // Write the header, and let all the implementations stating what
            // they implement.
            stream.Write(ErrorCode);
            // Written even when null or blank, so Decode can always read it and take the same
            // branch.
            stream.Write(this.FileResult);
            if (!string.IsNullOrWhiteSpace(this.FileResult))
            {
                // Store in file
                using (System.IO.BinaryWriter streamWriter = new System.IO.BinaryWriter(System.IO.File.Create(this.FileResult)))
                {
                    // One scratch stream is reused for every feature. Seeking to 0 before each
                    // Encode makes CurrentPosition equal that feature's encoded length afterwards.
                    BinaryStream tmpStream = new BinaryStream();
                    streamWriter.Write(m_featureInfoList.Count);
                    foreach (FeatureInfo value in m_featureInfoList)
                    {
                        tmpStream.Seek(0, System.IO.SeekOrigin.Begin);
                        value.Encode(tmpStream);
                        // Example: a feature that encodes to 120 bytes leaves CurrentPosition at
                        // 120, so 120 is written, then bytes 0..119 of Data.
                        streamWriter.Write(tmpStream.CurrentPosition);
                        streamWriter.Write(tmpStream.Data, 0, tmpStream.CurrentPosition);
                    }
                    // A null list is written as count 0, the same as an empty list, so both decode
                    // to null.
                    if(this.FeatureIds == null)
                    {
                        streamWriter.Write(0);
                    }
                    else
                    { 
                        // The group count goes to the file ahead of the block. The block itself
                        // holds, for each group, the key string, its id count and the ids.
                        tmpStream.Seek(0, System.IO.SeekOrigin.Begin);
                        streamWriter.Write(this.FeatureIds.Count);
                        foreach (KeyValuePair<String, List<Int32>> value in this.FeatureIds)
                        {
                            tmpStream.Write(value.Key);
                            tmpStream.Write(value.Value.Count);
                            foreach (Int32 fId in value.Value)
                            {
                                tmpStream.Write(fId);
                            }
                        }
                        streamWriter.Write(tmpStream.CurrentPosition);
                        streamWriter.Write(tmpStream.Data, 0, tmpStream.CurrentPosition);
                    }
                }
            }
            else
            {
                // Inline mode writes the same logical content straight into the message, without
                // per-feature length prefixes.
                stream.Write(m_featureInfoList.Count);
                foreach (FeatureInfo value in m_featureInfoList)
                    value.Encode(stream);
                if(this.FeatureIds == null)
                {
                    stream.Write(0);
                }
                else
                {
                    stream.Write(this.FeatureIds.Count);
                    foreach (KeyValuePair<String, List<Int32>> value in this.FeatureIds)
                    {
                        stream.Write(value.Key);
                        stream.Write(value.Value.Count);
                        foreach (Int32 fId in value.Value)
                        {
                            stream.Write(fId);
                        }
                    }
                }
            }
        }

        public void Decode(BinaryStream stream)
        {
            int value;
            stream.Read(out value);
            this.ErrorCode = value;
            stream.Read(out this.FileResult);
            // A blank or null FileResult selects inline mode. If FileResult is non-blank but its
            // file does not exist, nothing more is read, and the feature list and ids keep what
            // they held before.
            if (!string.IsNullOrWhiteSpace(this.FileResult))
            {
                // Read from file
                if (System.IO.File.Exists(this.FileResult))
                {
                    // The file is closed when the using block ends and is deleted after that, so a
                    // result file can be decoded only once.
                    using (System.IO.BinaryReader streamReader = new System.IO.BinaryReader(System.IO.File.OpenRead(this.FileResult)))
                    {
                        BinaryStream tmpStream = new BinaryStream();
                        int count = streamReader.ReadInt32();
                        m_featureInfoList.Clear();
                        for (int i = 0; i < count; ++i)
                        {
                            tmpStream.Seek(0, System.IO.SeekOrigin.Begin);
                            int size = streamReader.ReadInt32();
                            // The block length is assigned to TotalSize before its bytes are
                            // copied into Data, and the seek to 0 makes each feature decode from
                            // the start of its own block.
                            tmpStream.TotalSize = size;
                            streamReader.Read(tmpStream.Data, 0, size);
                            FeatureInfo feature = new FeatureInfo();
                            feature.Decode(tmpStream);
                            m_featureInfoList.Add(feature);
                        }
                        // This is the group count, not a byte size; the block size follows it only
                        // when the count is non-zero.
                        int totalFeatureIdCount = streamReader.ReadInt32();
                        if(totalFeatureIdCount == 0)
                        {
                            this.FeatureIds = null;
                        }
                        else
                        {
                            tmpStream.Seek(0, System.IO.SeekOrigin.Begin);
                            int size = streamReader.ReadInt32();
                            tmpStream.TotalSize = size;
                            streamReader.Read(tmpStream.Data, 0, size);
                            // An existing list is cleared and reused; otherwise a new one is
                            // created with the group count as its capacity.
                            if (this.FeatureIds != null)
                                this.FeatureIds.Clear();
                            else
                                this.FeatureIds = new List<KeyValuePair<string, List<int>>>(totalFeatureIdCount);
                            for (int i = 0; i < totalFeatureIdCount; ++i)
                            {
                                string taskGuid;
                                tmpStream.Read(out taskGuid);
                                Int32 featureIdCount;
                                tmpStream.Read(out featureIdCount);
                                Int32 fId;
                                List<Int32> fIds = new List<int>();
                                for (Int32 j = 0; j < featureIdCount; ++j)
                                {
                                    tmpStream.Read(out fId);
                                    fIds.Add(fId);
                                }
                                // Groups are appended in stream order. Repeated keys stay as
                                // separate entries, since this is a list and not a dictionary.
                                FeatureIds.Add(new KeyValuePair<string, List<int>>(taskGuid, fIds));
                            }
                        }
                    }
                    // Clean up
                    System.IO.File.Delete(this.FileResult);
                }
            }
            else
            {
                // Read from stream
                stream.Read(out value);
                // The list is cleared before reading, as in file mode.
                m_featureInfoList.Clear();
                // Each feature decodes directly from the message stream, which relies on
                // FeatureInfo.Decode consuming exactly what FeatureInfo.Encode wrote.
                for (int i = 0; i < value; ++i)
                {
                    FeatureInfo feature = new FeatureInfo();
                    feature.Decode(stream);
                    m_featureInfoList.Add(feature);
                }
                int totalFeatureIdCount;
                stream.Read(out totalFeatureIdCount);
                // As in file mode, a count of 0 leaves FeatureIds null.
                if (totalFeatureIdCount == 0)
                {
                    this.FeatureIds = null;
                }
                else
                {
                    if (this.FeatureIds != null)
                        this.FeatureIds.Clear();
                    else
                        this.FeatureIds = new List<KeyValuePair<string, List<int>>>(totalFeatureIdCount);
                    for (int i = 0; i < totalFeatureIdCount; ++i)
                    {
                        string taskGuid;
                        stream.Read(out taskGuid);
                        Int32 featureIdCount;
                        stream.Read(out featureIdCount);
                        Int32 fId;
                        List<Int32> fIds = new List<int>();
                        for (Int32 j = 0; j < featureIdCount; ++j)
                        {
                            stream.Read(out fId);
                            fIds.Add(fId);
                        }
                        FeatureIds.Add(new KeyValuePair<string, List<int>>(taskGuid, fIds));
                    }
                }
            }
        }

		#endregion // IStreaming members

		#region FeatureInfo

		/// <summary>
		/// One feature's data. Its Encode and Decode define the per-feature layout used in both
		/// inline and file modes.
		/// </summary>
		public class FeatureInfo: IStreaming
		{
			public List<KeyValuePair<string, string>> Attributes;
			public List<List<KeyValuePair<string, string>>> RenderInfos;

			public long ObjectId { get; set; }
			
			public string EncodedObjectId { get; set; }
			
			/// <summary>
			/// Contains the geometry for the feature.
			/// </summary>
			public Geometry.Geometry Geom { get; set; }
			
			#region IStreaming

			/// <summary>
			/// Sums the sizes DataSize reports for the attributes, render infos, both ids and the
			/// geometry.
			/// </summary>
			public int StreamSize
			{
				get
				{
					return  DataSize.SizeOf(Attributes) +
							DataSize.SizeOf(RenderInfos) +
							DataSize.SizeOf(this.ObjectId) +
							DataSize.SizeOf(this.EncodedObjectId) +
							DataSize.SizeOf(this.Geom);
				}
			}

			/// <summary>
			/// Layout: id, encoded id, attribute list, geometry via Geometry.SaveToStream, then a
			/// render-info count (0 when null) followed by each list.
			/// </summary>
			public void Encode(BinaryStream stream)
			{
				stream.Write(this.ObjectId);
				stream.Write(this.EncodedObjectId);
				stream.Write(this.Attributes);
				Geometry.Geometry.SaveToStream(stream, this.Geom);
				if (RenderInfos == null)
				{
					stream.Write(0);
				}
				else
				{
					stream.Write(RenderInfos.Count);
					foreach (List<KeyValuePair<string, string>> value in RenderInfos)
						stream.Write(value);
				}
			}

			public void Decode(BinaryStream stream)
			{
				long value;
				stream.Read(out value);
				this.ObjectId = value;
				string text;
				stream.Read( out text );
				this.EncodedObjectId = text;
				stream.Read(ref this.Attributes);
				// Geometry is rebuilt by a static factory rather than decoded into the existing
				// Geom.
				this.Geom = Geometry.Geometry.CreateFromStream(stream);
				int count;
				stream.Read(out count);
				if (count == 0) // Always check if count 0 since this.RenderInfos can be null.
				{
					if (RenderInfos != null)
						RenderInfos.Clear();
				}
				else
				{
					if (RenderInfos != null)
						RenderInfos.Clear();
					else
						RenderInfos = new List<List<KeyValuePair<string, string>>>(count);
					// A list that reads back as null is skipped, so RenderInfos can end up with
					// fewer entries than count. Existing entries were cleared above, so results
					// never build up across decodes.
					for (int i = 0; i < count; ++i)
					{
						List<KeyValuePair<string, string>> list = null;
						stream.Read(ref list);
						if (list != null)
							RenderInfos.Add(list);
					}
				}
			}

			#endregion

		} // FeatureInfo

		#endregion // FeatureInfo

	} // GetFeatureCommandResult
}
