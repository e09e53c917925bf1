using System;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;
using Cyvovo.Beldalio.Service.Geometry;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class that creates a csv file of selected features from a task.
    /// </summary>
    public class GetFeaturePropertiesCommand : BeldalioCommandBase
    {
		private GetFeaturePropertiesCommandResult m_result = new GetFeaturePropertiesCommandResult();

		/// <summary>
		/// Constructor
		/// </summary>
		public GetFeaturePropertiesCommand()
        {
            // The empty GUID keeps ToString and the parse in Decode working on a fresh command.
            TaskGUID = System.Guid.Empty;
            QueryName = "";
		}

		/// <summary>
		/// Invokes the actual command command by using the invoker strategy.
		/// </summary>
		/// <param name="invokerStrategy">The strategy to use when 
		/// invoking the actual command on the respective side. That is,
		/// on the client or server side.</param>
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		/// <summary>
		/// Gets the command result. That is the final result of our
		/// command.
		/// </summary>
		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.GET_FEATURE_PROPERTIES; }
		}

        public override void Encode(BinaryStream stream)
        {
            // first call the base class Encode method because it will encode
            // some crucial information.
            base.Encode(stream);

            // The task GUID is sent as text; Decode parses it back and throws on invalid text.
            stream.Write(this.TaskGUID.ToString());
            stream.Write(this.QueryName);
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
        {
            // first call the base class Decode method because it will decode
            // some crucial information.
            base.Decode(stream);

            string s;
            stream.Read(out s);
            this.TaskGUID = new System.Guid(s);
            stream.Read(out s);
            this.QueryName = s;
            // The result follows the request fields, so it has to be read last.
            m_result.Decode(stream);
        }

        public System.Guid TaskGUID { get; set; }

        public string QueryName { get; set; }

    }
}
