/*
 * Serializes a request carrying a task GUID, a query name, two string lists and a remove flag,
 * followed by its result, through one BinaryStream. Encode writes the GUID as text, then the name,
 * then each list as a count followed by its strings, then the flag as an int. Decode reads them
 * back in that same order into the existing lists. Invoke passes the command to the invoker
 * strategy.
 */
using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;
    
    public class UpdateQueryObjectIdsCommand : BeldalioCommandBase
    {
        private Guid m_TaskGUID = Guid.Empty;
        private String m_queryName = "";

        private UpdateQueryObjectIdsCommandResult m_result = new UpdateQueryObjectIdsCommandResult();
        
        public UpdateQueryObjectIdsCommand()
        {
            ObjectIdList = new List < String > ();
            TaskIdList = new List < String > ();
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
            get { return CommandIds.UPDATE_QUERY_OBJECTIDS; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_queryName);
            stream.Write(ObjectIdList.Count);
            
            // Strings are written in list order and Decode appends them in the same order, so
            // positions match on both sides.
            for (int i = 0; i < ObjectIdList.Count; i++) stream.Write(ObjectIdList[i]);

            stream.Write(TaskIdList.Count);
            
            for (int i = 0; i < TaskIdList.Count; i++) stream.Write(TaskIdList[i]);

            // The flag travels as an int: true is written as 1 and false as 0.
            stream.Write(Remove ? 1 : 0);

            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string strGUID;
            stream.Read(out strGUID);
            // If the text is not a valid GUID, the Guid constructor throws, and the query name and
            // lists are left unread.
            m_TaskGUID = new Guid(strGUID);
		
            stream.Read(out m_queryName);
            int cnt;
            
            stream.Read(out cnt);
            // The list is cleared after its count is read and before it is filled, so a reused
            // command keeps none of its earlier entries.
            ObjectIdList.Clear();
            for (int i = 0; i < cnt; i++)
            {
                String objId;
                stream.Read(out objId);
                ObjectIdList.Add(objId);
            }

            int cnt2;
            stream.Read(out cnt2);
            TaskIdList.Clear();
            for (int i = 0; i < cnt2; i++)
            {
                String taskId;
                stream.Read(out taskId);
                TaskIdList.Add(taskId);
            }

            int remove;
            stream.Read(out remove);
            // Only exactly 1 decodes as true, and any other value, such as 0 or 2, gives false.
            Remove = (remove == 1) ? true : false;

            m_result.Decode(stream);
        }

        #region UpdateQueryObjectIds Command properties

        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { this.m_TaskGUID = value; }
        }

        public String QueryName
        {
            get { return m_queryName; }
            set { this.m_queryName = value; }
        }

        public List<String> ObjectIdList { get; set; }

        public List<String> TaskIdList { get; set; }

        public bool Remove { get; set; }

        #endregion
    }
}
