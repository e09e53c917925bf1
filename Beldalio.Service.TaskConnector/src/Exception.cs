/*
 * Turns an ErrorCode into a thrown exception whose message text comes from the ErrorMessages
 * class. The internal constructor passes the code through GetMessageFromErrorCode to build the
 * base message, then keeps the code on the instance so callers can branch on Code rather than
 * parse the text. Code elsewhere in this namespace that writes throw new Exception(code) gets this
 * type, because the name shadows System.Exception there.
 */
using System;

namespace Beldalio.Service.TaskConnector
{
    /// <summary>
    /// Derives from System.Exception, so a handler for System.Exception also catches it; catch this
    /// type to read Code.
    /// </summary>
    public class Exception : System.Exception
    {
        /// <summary>
        /// The exception's error code that can be used in .Net environment instead of
        /// the VB COM error code
        /// </summary>
        public ErrorCode Code { get; }

        /// <summary>
        /// Only this assembly can construct it. The message is computed by a static method before
        /// the base constructor runs, so it never depends on instance state.
        /// </summary>
        internal Exception(ErrorCode errorCode) : base(GetMessageFromErrorCode(errorCode))
        {
            Code = errorCode;
        }

        /// <summary>
        /// Maps each declared ErrorCode to its ErrorMessages entry through a one-to-one switch. A
        /// new enum member without a matching case here gets the unknown-error text.
        /// </summary>
        internal static string GetMessageFromErrorCode(ErrorCode errorCode)
        {
            switch (errorCode)
            {
                // NoError has no message, so an exception built from it carries an empty Message.
                case ErrorCode.NoError:
                    return string.Empty;
                case ErrorCode.QuadriIsNotRunning:
                    return ErrorMessages.QuadriIsNotRunning;
                case ErrorCode.NvdbError:
                    return ErrorMessages.NvdbError;
                case ErrorCode.NoCurrentBinder:
                    return ErrorMessages.NoCurrentBinder;
                case ErrorCode.NoActiveModel:
                    return ErrorMessages.NoActiveModel;
                case ErrorCode.NoProject:
                    return ErrorMessages.NoProject;
                case ErrorCode.TaskCouldNotBeCreated:
                    return ErrorMessages.TaskCouldNotBeCreated;
                case ErrorCode.NoTemplate:
                    return ErrorMessages.NoTemplate;
                case ErrorCode.TaskParentNotFound:
                    return ErrorMessages.TaskParentNotFound;
                case ErrorCode.TaskParentCouldNotBeCreated:
                    return ErrorMessages.TaskParentCouldNotBeCreated;
                case ErrorCode.TaskNotFound:
                    return ErrorMessages.TaskNotFound;
                case ErrorCode.InvalidParam:
                    return ErrorMessages.InvalidParam;
                case ErrorCode.TemplateFolderDoesNotExist:
                    return ErrorMessages.TemplateFolderDoesNotExist;
                case ErrorCode.TaskIsReadOnly:
                    return ErrorMessages.TaskIsReadOnly;
                case ErrorCode.TaskCouldNotBeDeleted:
                    return ErrorMessages.TaskCouldNotBeDeleted;
                case ErrorCode.TaskCouldNotBeUnDeleted:
                    return ErrorMessages.TaskCouldNotBeUndeleted;
                case ErrorCode.FeatureNotFound:
                    return ErrorMessages.FeatureNotFound;
                case ErrorCode.InvalidSession:
                    return ErrorMessages.InvalidSession;
                case ErrorCode.ConversionFilenameIsEmpty:
                    return ErrorMessages.ConversionFilenameIsEmpty;
                case ErrorCode.CouldNotFindSuitableFeatureType:
                    return ErrorMessages.CouldNotFindSuitableFeatureType;
                case ErrorCode.QueryIsNotValid:
                    return ErrorMessages.QueryIsNotValid;
                case ErrorCode.CannotDeleteTaskWithSuccessors:
                    return ErrorMessages.CannotDeleteTaskWithSuccessors;
                case ErrorCode.IncompatibleMajorVersions:
                    return ErrorMessages.IncompatibleMajorVersions;
                case ErrorCode.IncompatibleMinorVersions:
                    return ErrorMessages.IncompatibleMinorVersions;
                case ErrorCode.NDAPINotActive:
                    return ErrorMessages.NDAPINotActive;
                case ErrorCode.ConnectionToQuadriFailed:
                    return ErrorMessages.ConnectionToQuadriFailed;
                case ErrorCode.TextureFileNotFound:
                    return ErrorMessages.TextureFileNotFound;
                case ErrorCode.DuplicateFilename:
                    return ErrorMessages.DuplicateFilename;
                case ErrorCode.TaskIsNotTextureTask:
                    return ErrorMessages.TaskIsNotTextureTask;
                case ErrorCode.CommandDidNotRun:
                    return ErrorMessages.CommandDidNotRun;
                case ErrorCode.UnknownError:
                    return ErrorMessages.UnknownError;
                // Catches any integer cast to ErrorCode that has no case, such as
                // (ErrorCode)(-50), and returns the same text as UnknownError.
                default:
                    return ErrorMessages.UnknownError;
            }
        }
    }
}
