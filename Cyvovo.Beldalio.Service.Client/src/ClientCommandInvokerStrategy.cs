namespace Cyvovo.Beldalio.Service.Client
{
    //standard 
    using System.Net.Sockets;
    //nLib namespaces
    using Cyvovo.Beldalio.Service.Streaming;
    using Cyvovo.Beldalio.Service.Commands;


    /// <summary>
    /// ClientCommandInvokerStrategy
    /// </summary>
    public class ClientCommandInvokerStrategy : ICommandInvokerStrategy
    {
        private Socket m_clientSocket = null;

        /// <summary>
        /// ClientCommandInvokerStrategy
        /// </summary>
        public ClientCommandInvokerStrategy(Socket clientSocket)
        {
            m_clientSocket = clientSocket;
        }

        /// <summary>
        /// Returns false if either the send or the receive fails; a false result is what makes the
        /// client reconnect and retry once.
        /// </summary>
        public bool Invoke(ICommand commandToInvoke)
        {
            // Send the command.
            if (!SendCommand(commandToInvoke)) return false;

            // Get the result.
            return ReceiveCommandResult(commandToInvoke);
        }

        /// <summary>
        /// Serializes the command into a stream (buffer) and sends it to the server.
        /// </summary>
        /// <param name="commandToInvoke">The command to send.</param>
        private bool SendCommand(ICommand commandToInvoke)
        {
            BinaryStream buffer = new BinaryStream();
            commandToInvoke.Encode(buffer);

            // The command must be fully sent before the reply is read on the same socket, since
            // results carry no id to match them to commands.
            return StreamHelper.SendStream(m_clientSocket, buffer, true);
        }

        /// <summary>
        /// Receives the result from the command and deserializes it into the command.
        /// This method blocks until the command result is received.
        /// </summary>
        /// <param name="commandToInvoke">The command invoked.</param>
        private bool ReceiveCommandResult(ICommand commandToInvoke)
        {
            BinaryStream buffer = new BinaryStream();

            // On a failed read the command's result is left undecoded, so callers must check the
            // return value before reading it.
            if (!StreamHelper.ReadCompleteStream(m_clientSocket, buffer)) return false;
            commandToInvoke.Result.Decode(buffer);

            return true;
        }
    }
}
