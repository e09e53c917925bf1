/*
 * Holds a four-part version and an error code that travel through a BinaryStream, plus two
 * read-only properties that compute versions locally. Encode writes Major, Minor, Build and
 * Revision, then ErrorCode, all as ints. Decode reads them in that order and builds a new Version
 * from them. TaskConnectorVersion and CallingAssemblyVersion are never encoded, and each get reads
 * a file version from an assembly file.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using System.Reflection;
    
    using Cyvovo.Beldalio.Service.Streaming;
    
    
    using System.Diagnostics;

    public class VersionNumberQuadriDllCommandResult : IStreaming, ICommandResult
    {
        public VersionNumberQuadriDllCommandResult()
        {
            ErrorCode = (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE;

            QuadriDllVersion = new System.Version(0, 0, 0, 0);
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(QuadriDllVersion.Major);
            stream.Write(QuadriDllVersion.Minor);
            // A Version built from only two or three parts reports -1 for the missing ones, and
            // the four-int constructor in Decode rejects negative parts. The value therefore needs
            // all four parts set before Encode.
            stream.Write(QuadriDllVersion.Build);
            stream.Write(QuadriDllVersion.Revision);
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int major = 0;
            int minor = 0;
            int build = 0;
            int revision = 0;
            int errorCode = 0;
            stream.Read(out major);
            stream.Read(out minor);
            stream.Read(out build);
            stream.Read(out revision);
            stream.Read(out errorCode);

            // Example: reading 2, 5, 0 and 13, then an error code, yields the version 2.5.0.13.
            QuadriDllVersion = new System.Version(major, minor, build, revision);
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; set; }

        public System.Version QuadriDllVersion { get; set; }

        public System.Version TaskConnectorVersion
        {
            get
            {
                System.Version version = new System.Version(0, 0, 0, 0);

                try
                {
                    if (version.Major == 0 && version.Minor == 0)
                    {
                        // Reads the file version of the assembly that contains this code. If
                        // anything throws, the empty catch leaves the value at 0.0.0.0.
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
                        version = new System.Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
                    }
                }
                catch
                {
                }

                return version;
            }
        }

        public System.Version CallingAssemblyVersion
        {
            get
            {
                System.Version version = new System.Version(0, 0, 0, 0);

                try
                {
                    if (version.Major == 0 && version.Minor == 0)
                    {
                        // Reads the file version of the assembly that defines Point, in the same
                        // way, and a failure again yields 0.0.0.0.
                        Assembly callingAssembly = typeof(Point).Assembly;
                        FileVersionInfo info = FileVersionInfo.GetVersionInfo(callingAssembly.Location);
                        version = new System.Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
                    }
                }
                catch
                {
                }

                return version;
            }
        }
    }
}
