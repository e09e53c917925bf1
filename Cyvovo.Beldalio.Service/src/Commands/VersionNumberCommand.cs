/*
 * Requests version information. The command adds no fields beyond the base part and simply carries
 * its result through Encode and Decode. The result holds the main application version as four ints
 * followed by an error code. It also reports this assembly's own version through
 * TaskConnectorVersion, which is computed locally and never serialized.
 */
#region Imports

using System;
using System.Reflection;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

#endregion

namespace Cyvovo.Beldalio.Service.Commands
{
    public class VersionNumberCommand : BeldalioCommandBase
    {
        #region Fields

        private VersionNumberCommandResult m_result;

        #endregion

        #region SPI

        public VersionNumberCommand()
        {
            m_result = new VersionNumberCommandResult();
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
            get
            {
                return CommandIds.VERSION_NUMBER;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            m_result.Decode(stream);
        }
        #endregion
    }

    public class VersionNumberCommandResult : ICommandResult
    {
        #region Fields

        #endregion

        #region SPI

        public VersionNumberCommandResult()
        {
            ErrorCode = -100;
            MainApplicationVersion = new Version(0, 0, 0, 0);
        }

        public void Encode(BinaryStream stream)
        {
            // Only versions with all four parts round-trip. Version reports -1 for an unset Build
            // or Revision, and Decode rebuilds through the four-part constructor, which throws on
            // negative parts, so a value such as new Version(1, 2) fails on decode.
            stream.Write(MainApplicationVersion.Major);
            stream.Write(MainApplicationVersion.Minor);
            stream.Write(MainApplicationVersion.Build);
            stream.Write(MainApplicationVersion.Revision);
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int mainApplicationVersionMajor = 0;
            int mainApplicationVersionMinor = 0;
            int mainApplicationVersionBuild = 0;
            int mainApplicationVersionRevision = 0;
            int errorCode = 0;
            stream.Read(out mainApplicationVersionMajor);
            stream.Read(out mainApplicationVersionMinor);
            stream.Read(out mainApplicationVersionBuild);
            stream.Read(out mainApplicationVersionRevision);
            stream.Read(out errorCode);

            // Values are read into locals first, so MainApplicationVersion and ErrorCode change
            // only after all five ints have been read.
            MainApplicationVersion = new Version(mainApplicationVersionMajor, mainApplicationVersionMinor, mainApplicationVersionBuild, mainApplicationVersionRevision);
            ErrorCode = errorCode;
        }


        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }

        public Version MainApplicationVersion { get; set; }

        /// <summary>
        /// Gets the version number of the interface connector.
        /// </summary>
        public Version TaskConnectorVersion
        {
            get
            {
                var v = new Version(0, 0, 0, 0);
                try
                {
                    if (v.Major == 0 && v.Minor == 0)
                    {
                        var taskConnectorAssembly = Assembly.GetExecutingAssembly();
                        var fi = new System.IO.FileInfo(taskConnectorAssembly.Location);
                        // Loads the executing assembly from its file path and takes the version
                        // from its name; any exception is swallowed and v stays 0.0.0.0.
                        v = Assembly.LoadFile(taskConnectorAssembly.Location).GetName().Version;
                    }
                }
                catch
                {
                }
                try
                {
                    if (v.Major == 0 && v.Minor == 0)
                    {
                        var assemblyFileAttribute = typeof(Geometry.Geometry).GetTypeInfo().Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
                        if (assemblyFileAttribute != null)
                        {
                            v = new Version(assemblyFileAttribute.Version);
                        }
                    }
                }
                catch
                {
                }
                return v;
            }
        }
        #endregion
    }
}
