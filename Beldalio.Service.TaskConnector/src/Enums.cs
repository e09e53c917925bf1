using System;
using System.ComponentModel;

using Cyvovo.Beldalio.Service.Commands;

namespace Beldalio.Service.TaskConnector
{
    /// <summary>
    /// The alignment type to use in the alignment import
    /// </summary>
    public enum AlignmentType : uint
    {
        /// <summary>
        /// A road alignment will be added
        /// </summary>
        Road = 1,
        /// <summary>
        /// A railway alignment will be added
        /// </summary>
        Railway = 2,
        /// <summary>
        /// An alignment for various pipelines
        /// </summary>
        Utilities = 3,
        /// <summary>
        /// A horizontal sea alignment will be added
        /// </summary>
		Sea = 4,
        /// <summary>
        /// A horizontal/vertical alignment in 2-3 dimensions (straight horizontal line) for a group of arrow paths for air navigation
        /// </summary>
		Air = 5,
        /// <summary>
        /// A string of edges
        /// </summary>
        Other = 99
    }

    /// <summary>
    /// Enum that provides possible error code to understand why a call did not go through including
    /// various validation errors
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// No error. Indicates a successful call
        /// </summary>
        NoError = 0,
        /// <summary>
        /// Quadri does not appear to be running. Start Quadri and try again
        /// </summary>
        QuadriIsNotRunning = -1,
        /// <summary>
        /// A NVDB (NDAPI) error has occurred. This could be for multiple reasons
        /// </summary>
        NvdbError = -2,
        /// <summary>
        /// The current Quadri binder has not been set. This is required to set a project and the NDAPI call you're using requires a current binder and project set.
        /// </summary>
        NoCurrentBinder = -3,
        /// <summary>
        /// No current Quadri model has been set. This is required by the NDAPI call you're using.
        /// </summary>
        NoActiveModel = -4,
        /// <summary>
        /// The intended project could not be found in the target Quadri binder (.dot file)
        /// </summary>
        NoProject = -5,
        /// <summary>
        /// The target project Analysis Template file (.tad) does not exist in the active Quadri model
        /// </summary>
        NoTemplate = -6,
        /// <summary>
        /// The intended task could not be created. This could be for multiple reasons
        /// </summary>
        TaskCouldNotBeCreated = -7,
        /// <summary>
        /// The name provided as the target task's parent could not be found in the intended context
        /// </summary>
        TaskParentNotFound = -8,
        /// <summary>
        /// The task parent provided does not exist but auto create was not enabled
        /// </summary>
        TaskParentCouldNotBeCreated = -9,
        /// <summary>
        /// The task with the provided name was not found
        /// </summary>
        TaskNotFound = -10,
        /// <summary>
        /// One of the input parameters was invalid (eg. invalid session)
        /// </summary>
        InvalidParam = -11,
        /// <summary>
        /// The task folder requested could not be found
        /// </summary>
        TemplateFolderDoesNotExist = -12,
        /// <summary>
        /// The task is read-only and cannot be updated
        /// </summary>
        TaskIsReadOnly = -13,
        /// <summary>
        /// The task could not be deleted. This can happen when a Quadri interface is in use with the target task
        /// </summary>
        TaskCouldNotBeDeleted = -14,
        /// <summary>
        /// The deleted task with the intended name could not be found so it could not be undeleted either
        /// </summary>
        TaskCouldNotBeUnDeleted = -15,
        /// <summary>
        /// The task result's named feature could not be found
        /// </summary>
        FeatureNotFound = -16,
        /// <summary>
        /// The session provided was invalid or the session is no longer valid
        /// </summary>
        InvalidSession = -17,
        /// <summary>
        /// Conversion filename could not be found or the conversion could not be executed properly
        /// </summary>
        ConversionFilenameIsEmpty = -18,
        /// <summary>
        /// The file type specified could not be interpreted with the extension provided in the filename
        /// </summary>
        CouldNotFindSuitableFeatureType = -19,
        /// <summary>
        /// The query name was invalid
        /// </summary>
        QueryIsNotValid = -20,
        /// <summary>
        /// The task could not be deleted because it has successors.
        /// </summary>
        CannotDeleteTaskWithSuccessors = -21,
        /// <summary>
        /// Incompatible major versions between C# assembly and unmanaged code
        /// </summary>
        IncompatibleMajorVersions = -22,
        /// <summary>
        /// Incompatible minor versions between C# assembly and unmanaged code
        /// </summary>
        IncompatibleMinorVersions = -23,
        /// <summary>
        /// The NDAPI is not marked active; cannot find proper registry key
        /// </summary>
        NDAPINotActive = -24,
        /// <summary>
        /// Quadri is running, but the current connection to it has gone stale, some Quadri restart might be necessary
        /// </summary>
        ConnectionToQuadriFailed = -25,
        /// <summary>
        /// The specified file could not be found
        /// </summary>
        TextureFileNotFound = -26,
        /// <summary>
        /// The specified file has already been imported with another name
        /// </summary>
        DuplicateFilename = -27,
        /// <summary>
        /// The given task cannot accept the texture as it is not a texture task.
        /// </summary>
        TaskIsNotTextureTask = -28,
        /// <summary>
        /// Command did not run - either conditional for running it was false, or there's a problem with the command itself
        /// </summary>
        [Description("Command did not run")]
        CommandDidNotRun = -100,
        /// <summary>
        /// An unknown error occurred - this means that the error was not understood or that an exception has been
        /// caught and may require further investigation.
        /// </summary>
        [Description("Unknown error")]
        UnknownError = -1000
    }


    /// <summary>
    /// The method of computation to use / Datum Line Method
    /// </summary>
    public enum SectionMethod : uint
    {
        /// <summary>
        /// The method ALongBaseLine
        /// </summary>
        ALongBaseLine = 0,
        /// <summary>
        /// The method ACrossBaseLine
        /// </summary>
        ACrossBaseLine = 1
    }

    /// <summary>
    /// The composed section to use.
    /// </summary>
    public enum SectionComposedSection : uint
    {
        /// <summary>
        /// The composed section NoComposedSection
        /// </summary>
        NoComposedSection = 0,
        /// <summary>
        /// The composed section SumOfTerrain
        /// </summary>
        SumOfTerrain = 1,
        /// <summary>
        /// The composed section SumOfTerrainAndStringModel
        /// </summary>
        SumOfTerrainAndStringModel = 2
    }

    /// <summary>
    /// The different section computation modes
    /// </summary>
    public enum SectionComputationMode : uint
    {
        /// <summary>
        /// A single computation - lets do this once and inactive for the template computation in the binder (default)
        /// </summary>
        SingleComputation = 0,
        /// <summary>
        /// The first computation of several computations - ie keep it inactive for template computation
        /// </summary>
        FirstComputation = 1,
        /// <summary>
        /// The last computation of several computations - active for template computation
        /// </summary>
        LastComputation = 2
    }
}
