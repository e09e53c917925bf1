/*
 * Defines the feature command's request and reply. FeatureCommand carries a mode word, task and
 * temp-database GUIDs, an attribute list, one real-world object id, a geometry, a list of
 * real-world ids to delete and a plugin name. FeatureCommandResult carries an error code, two
 * lists of string pairs and a map from a string key to an attribute list. Both classes serialise
 * through BinaryStream, and each Decode reads fields in exactly the order its Encode writes them,
 * so a field added to one must be added at the same position in the other. Invoke hands the
 * command to the strategy, and Result returns the result object created with the command.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	// FeatureCommand request
	public class FeatureCommand : BeldalioCommandBase
	{
		/// <summary>
		/// Created with the command and never replaced in the code shown, so Result returns the
		/// same instance each time.
		/// </summary>
		private FeatureCommandResult m_result = new FeatureCommandResult();
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			// Double dispatch: the strategy overload taking FeatureCommand is picked from the
			// static type of this.
			invokerStrategy.Invoke(this);
		}

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.FEATURE_COMMAND; }
		}

		/// <summary>
		/// The two masks split Mode into a mode number in the low 16 bits and flags in the high 16
		/// bits. For example, 0x00010004 &amp; MODE_MASK gives 4 (MODE_CONVERT), and 0x00010004
		/// &amp; MODE_FLAG_MASK gives 0x00010000.
		/// </summary>
		public const uint MODE_MASK = 0x0000FFFF;
		public const uint MODE_FLAG_MASK = 0xFFFF0000;
		public const uint MODE_CREATE = 0;
		public const uint MODE_EDIT_CONVERSION_FILE = 1;
		public const uint MODE_EDIT_CONVERSION_FILE_AND_CONVERT = 2;
		public const uint MODE_DELETE_ALL_TASK_RESULT_FEATURES = 3;
		public const uint MODE_CONVERT = 4;
		public const uint MODE_GET_ID_PAIR = 5;
		public const uint MODE_DELETE_FEATURE_BY_REALWORLD_IDS = 6;
		public const uint MODE_GET_FEATURES = 8;
		public const uint MODEL_DELETE_FEATURE_BY_IDS = 9;
		public const uint MODEL_DELETE_FEATURE_BY_EXTERNALIDS = 10;

		/// <summary>
		/// A flag bit in the upper half of Mode, meant to be OR-ed onto one of the mode numbers
		/// above.
		/// </summary>
		public const int MODE_FLAG_CREATENEW_IF_DELETED = 0x00010000;

		public override void Encode(BinaryStream stream)
		{
			// Wire order is base fields, mode, task GUID, temp-db GUID, attributes, object id,
			// geometry, delete list, plugin; Decode must read in the same order.
			base.Encode(stream);
			stream.Write(m_mode);
			// GUIDs travel as their string form, and Decode parses them back with new
			// Guid(string), which throws FormatException on a malformed string.
			stream.Write(m_taskGuid.ToString());
			stream.Write(m_tempDbGuid.ToString());
			stream.Write(m_attributes);
			stream.Write(m_realWorlObjId);
			Geometry.Geometry.SaveToStream(stream, m_geometry);

			// A null delete list is written as count 0, so null and empty are identical on the
			// wire.
			int count = (m_realWorldObjIds2Del != null) ? m_realWorldObjIds2Del.Count : 0;
			stream.Write(count);
			for (int i = 0; i < count; i++)
			{
				stream.Write(m_realWorldObjIds2Del[i]);
			}
            
            stream.Write(m_plugin);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			stream.Read(out m_mode);
			string guidStr;
			stream.Read(out guidStr);
			m_taskGuid = new System.Guid(guidStr);
			stream.Read(out guidStr);
			m_tempDbGuid = new System.Guid(guidStr);
			// Attributes use the stream's list overload by ref, matching the Write(m_attributes)
			// call in Encode.
			stream.Read(ref m_attributes);
			stream.Read(out m_realWorlObjId);
			m_geometry = Geometry.Geometry.CreateFromStream(stream);

			int count = 0;
			stream.Read(out count);
			// A count of 0 or less sets the list to null rather than empty, mirroring Encode. A
			// positive count reuses an existing list after clearing it.
			if (count > 0)
			{
				if (m_realWorldObjIds2Del == null)
					m_realWorldObjIds2Del = new List<string>(count);
				else
					m_realWorldObjIds2Del.Clear();

				for (int i = 0; i < count; i++)
				{
					stream.Read(out guidStr);
					m_realWorldObjIds2Del.Add(guidStr);
				}
			}
			else
				m_realWorldObjIds2Del = null;

            stream.Read(out m_plugin);
        }

		//GETTERS/SETTERS
		public uint Mode
		{
			get { return m_mode; }
			set { m_mode = value; }
		}

		public System.Guid TaskGuid
		{
			get { return m_taskGuid; }
			set { m_taskGuid = value; }
		}

		public System.Guid TempDbGuid
		{
			get { return m_tempDbGuid; }
			set { m_tempDbGuid = value; }
		}

		public List<System.Collections.Generic.KeyValuePair<string, string>> Attributes
		{
			get { return m_attributes; }
			set { m_attributes = value; }
		}

		public Geometry.Geometry SpatialAttribute
		{
			get { return m_geometry; }
			set { m_geometry = value; }
		}

		public string RealWorlObjId
		{
			get { return m_realWorlObjId; }
			set { m_realWorlObjId = value; }
		}

		public List<string> RealWorldObjIds2Del
		{
			get { return m_realWorldObjIds2Del; }
			set { m_realWorldObjIds2Del = value; }
		}

        public string Plugin
        {
            get { return m_plugin; }
            set { m_plugin = value; }
        }
        
		uint m_mode = 0;
		System.Guid m_taskGuid = System.Guid.Empty;
		System.Guid m_tempDbGuid = System.Guid.Empty;
		string m_realWorlObjId;
		string m_queryName;
		List<System.Collections.Generic.KeyValuePair<string, string>> m_attributes = null;
		Geometry.Geometry m_geometry = null;
		List<string> m_realWorldObjIds2Del;
		string m_plugin;

		public string QueryName
		{
			get { return m_queryName; }
			set { m_queryName = value; }
		}
	}

	/// <summary>
	/// Reply to FeatureCommand; ErrorCode is 0 until set.
	/// </summary>
	public class FeatureCommandResult : ICommandResult
	{
		public int ErrorCode
		{
			get { return m_errorCode; }
			set { m_errorCode = value; }
		}

		private int m_errorCode = 0;

		public List<KeyValuePair<string, string>> FeatureIDRealWorldIdPairList
		{
			get { return m_fIDRealWorldIdPairList; }
			set { m_fIDRealWorldIdPairList = value; }
		}

		public List<KeyValuePair<string, string>> FeatureIDRealWorldObjectIdPairList
		{
			get { return m_featureIDRealWorldObjectIdPairList; }
			set { m_featureIDRealWorldObjectIdPairList = value; }
		}

		public Dictionary<string, List<KeyValuePair<string, string>>> FeatureAttributes
		{
			get { return m_featureAttributes; }
			set { m_featureAttributes = value; }
		}

		#region IStreaming Members

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_errorCode);
			// Each pair list is written as a count followed by key then value strings; a null list
			// is written as 0.
			int count = (m_fIDRealWorldIdPairList == null) ? 0 : m_fIDRealWorldIdPairList.Count;
			stream.Write(count);
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					KeyValuePair<string, string> kvp = m_fIDRealWorldIdPairList[i];
					stream.Write(kvp.Key);
					stream.Write(kvp.Value);
				}
			}

			count = (m_featureIDRealWorldObjectIdPairList == null) ? 0 : m_featureIDRealWorldObjectIdPairList.Count;
			stream.Write(count);
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					KeyValuePair<string, string> kvp = m_featureIDRealWorldObjectIdPairList[i];
					stream.Write(kvp.Key);
					stream.Write(kvp.Value);
				}
			}

			count = (m_featureAttributes == null) ? 0 : m_featureAttributes.Count;
			stream.Write(count);
			if (count > 0)
			{
				// Each map entry is written as its key followed by its list through the stream's
				// list overload; Decode reads it back with Read(ref values).
				foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> k in m_featureAttributes)
				{
					stream.Write(k.Key);
					stream.Write(k.Value);
				}
			}
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_errorCode);
			int count = 0;
			stream.Read(out count);
			// As in the request, a zero count leaves the list null rather than empty, and a
			// positive count refills an existing list after clearing it.
			if (count > 0)
			{
				if (m_fIDRealWorldIdPairList == null)
					m_fIDRealWorldIdPairList = new List<KeyValuePair<string, string>>(count);
				else
					m_fIDRealWorldIdPairList.Clear();

				string key;
				string val;
				for (int i = 0; i < count; i++)
				{
					stream.Read(out key);
					stream.Read(out val);
					m_fIDRealWorldIdPairList.Add(new KeyValuePair<string, string>(key, val));
				}
			}
			else
				m_fIDRealWorldIdPairList = null;

			count = 0;
			stream.Read(out count);
			if (count > 0)
			{
				if (m_featureIDRealWorldObjectIdPairList == null)
					m_featureIDRealWorldObjectIdPairList = new List<KeyValuePair<string, string>>(count);
				else
					m_featureIDRealWorldObjectIdPairList.Clear();

				string key;
				string val;
				for (int i = 0; i < count; i++)
				{
					stream.Read(out key);
					stream.Read(out val);
					m_featureIDRealWorldObjectIdPairList.Add(new KeyValuePair<string, string>(key, val));
				}
			}
			else
				m_featureIDRealWorldObjectIdPairList = null;

			stream.Read(out count);

			if (count > 0)
			{
				if (m_featureAttributes == null)
					m_featureAttributes = new Dictionary<string, List<KeyValuePair<string, string>>>();
				else
					m_featureAttributes.Clear();

				for (int i = 0; i < count; i++)
				{
					List<KeyValuePair<string, string>> values = null;
					string key = null;
					stream.Read(out key);
					stream.Read(ref values);
					// Indexer assignment, so a key repeated in the stream replaces the earlier
					// entry instead of throwing.
					m_featureAttributes[key] = values;
				}
			}
			else
				m_featureAttributes = null;
		}

		List<KeyValuePair<string, string>> m_fIDRealWorldIdPairList;
		List<KeyValuePair<string, string>> m_featureIDRealWorldObjectIdPairList;
		Dictionary<string, List<KeyValuePair<string, string>>> m_featureAttributes;

		#endregion
	}
}
