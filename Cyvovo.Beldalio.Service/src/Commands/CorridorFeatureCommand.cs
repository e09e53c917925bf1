/*
 * Carries a request to create a corridor feature from attributes and a top and bottom TIN surface,
 * with the result for it, serialized into one BinaryStream message. Encode writes the base header,
 * Mode, the task GUID as text, ObjectId, the counted attributes, both surfaces through
 * TinSurface's own Encode, UpdateMode, the legacy type as an Int32, and finally the result. Decode
 * reads them back in that exact order. The result carries the created object's identity, its
 * attributes and its own pair of surfaces.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.SystemFunctions;
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	/// <summary>
	/// Corridor Feature creation command
	/// </summary>
	/// <param name="stream"></param>
	public class CorridorFeatureCommand
		: BeldalioCommandBase
	{
	    /// <summary>
	    /// Both surfaces and the result are created up front because Encode and Decode call
	    /// straight into them; assigning null to any of them makes those calls throw
	    /// NullReferenceException.
	    /// </summary>
	    public CorridorFeatureCommand()
	    {
	        Attributes = new List<KeyValuePair<string, string>>();
	        TopSurface = new TinSurface();
	        BottomSurface = new TinSurface();
            m_result = new CorridorFeatureCommandResult();
        }

	    public override CommandIds CommandId => CommandIds.CORRIDOR_FEATURE;

	    public override ICommandResult Result => m_result;

	    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
	    {
	        invokerStrategy.Invoke(this);
	    }

	    public override void Encode(BinaryStream stream)
	    {
	        base.Encode(stream);
	        stream.Write(Mode);
	        stream.Write(TaskGUID.ToString());
	        stream.Write(ObjectId);
	        stream.Write(Attributes.Count);
	        foreach (KeyValuePair<string, string> it in Attributes)
	        {
	            stream.Write(it.Key);
	            stream.Write(it.Value);
	        }
	        // Surfaces are written inline by their own Encode, so their layout sits between the
	        // attributes and UpdateMode in this message.
	        TopSurface.Encode(stream);
	        BottomSurface.Encode(stream);
	        stream.Write(UpdateMode);
	        // The enum goes on the wire as its underlying Int32 value.
	        stream.Write((int) LagacyType);
	        m_result.Encode(stream);
	    }

        public override void Decode(BinaryStream stream)
	    {
	        base.Decode(stream);
	        Int32 tempInt;
	        stream.Read(out tempInt);
	        Mode = tempInt;

	        string temp;
	        stream.Read(out temp);
	        TaskGUID = new Guid(temp);
	        Int64 tempInt64;
	        stream.Read(out tempInt64);
	        ObjectId = tempInt64;

	        Attributes.Clear();
	        stream.Read(out tempInt);
	        string key;
	        string value;
	        for (int i = 0; i < tempInt; i++)
	        {
	            stream.Read(out key);
	            stream.Read(out value);

	            Attributes.Add(new KeyValuePair<string, string>(key, value));
	        }

	        TopSurface.Decode(stream);
	        BottomSurface.Decode(stream);
	        stream.Read(out tempInt);
	        UpdateMode = (Int32) tempInt;
	        stream.Read(out tempInt);
	        // Casting an int to the enum accepts any value, including one with no named member, so
	        // an unknown code passes through unchanged.
	        LagacyType = (LegacyType) tempInt;

            // Result returns m_result, so this decodes into the same object that Encode wrote
            // from.
            Result.Decode(stream);
	    }

	    /// <summary>
		/// 0 - Theoretical Corridor feature creation
		/// 1 - With cross-sections
		/// </summary>
		public int Mode
		{
			get;
			set;
		}

		public Guid TaskGUID
		{
			get;
			set;
		}

		public Int64 ObjectId
		{
			get;
			set;
		}

		public List<KeyValuePair<string, string>> Attributes
		{
			get;
			set;
		}

		public TinSurface TopSurface
		{
			get;
			set;
		}

		public TinSurface BottomSurface
		{
			get;
			set;
		}

		public Int32 UpdateMode
		{
			get;
			set;
		}
        public LegacyType LagacyType
        {
            get;
            set;
        }
        /// <summary>
        /// Public auto-property behind Result; replacing it changes the object that Encode, Decode
        /// and Result all use.
        /// </summary>
        public CorridorFeatureCommandResult m_result { get; set; }
    }

    /// <summary>
    /// Holds the error code, the created object's ObjectId, TypeId and Version as Int64 values, the
    /// returned attributes, and a top and bottom surface.
    /// </summary>
    public class CorridorFeatureCommandResult
           : ICommandResult
    {

        public CorridorFeatureCommandResult()
        {
            ErrorCode = -100; // we are error propagating any errors other than CommandResult.ERROR_NONE
            Attributes = new List<KeyValuePair<string, string>>();
            TopSurface = new TinSurface();
            BottomSurface = new TinSurface();
        }

        /// <summary>
        /// Appears before Encode in the source but uses the same order: Int32 code, three Int64
        /// values, counted attributes, then the two surfaces.
        /// </summary>
        public void Decode(BinaryStream stream)
        {
            int tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;

            Int64 tempInt64;
            stream.Read(out tempInt64);
            ObjectId = tempInt64;
            stream.Read(out tempInt64);
            TypeId = tempInt64;

            stream.Read(out tempInt64);
            Version = tempInt64;

            Attributes.Clear();
            stream.Read(out tempInt);
            for (int i = 0; i < tempInt; i++)
            {
                string key;
                stream.Read(out key);
                string value;
                stream.Read(out value);

                Attributes.Add(new KeyValuePair<string, string>(key, value));
            }

            TopSurface.Decode(stream);
            BottomSurface.Decode(stream);
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(ObjectId);
            stream.Write(TypeId);
            stream.Write(Version);
            stream.Write(Attributes.Count);
            foreach (var it in Attributes)
            {
                stream.Write(it.Key);
                stream.Write(it.Value);
            }
            TopSurface.Encode(stream);
            BottomSurface.Encode(stream);
        }

        public int ErrorCode
        {
            get;
            set;
        }

        public Int64 ObjectId
        {
            get;
            set;
        }

        public Int64 TypeId
        {
            get;
            set;
        }

        public Int64 Version
        {
            get;
            set;
        }

        public List<KeyValuePair<string, string>> Attributes
        {
            get;
            set;
        }

        public TinSurface TopSurface
        {
            get;
            set;
        }

        public TinSurface BottomSurface
        {
            get;
            set;
        }


    }


}
