/*
 * Extension method that translates the web service's UploadStatus into the tester's ErrorStatus,
 * passing the three named failures through one to one.
 */
using SystemRequirementsTester.SystemRequirementsService;

namespace SystemRequirementsTester
{
    /// <summary>
    /// Maps the web service's answers onto <see cref="ErrorStatus"/>.
    /// </summary>
    public static class UploadStatusEx
    {
        public static ErrorStatus ToErrorStatus(this UploadStatus status)
        {
            switch (status)
            {
                case UploadStatus.Success:
                    // Success is the only status that maps to no error.
                    return ErrorStatus.None;
                case UploadStatus.VersionOutOfDate:
                    return ErrorStatus.VersionOutOfDate;
                case UploadStatus.Throttled:
                    return ErrorStatus.Throttled;
                case UploadStatus.InvalidData:
                    return ErrorStatus.InvalidData;
                // ServerError and any other value, named in the enum or not, become
                // UnkownServerError.
                default:
                    return ErrorStatus.UnkownServerError;
            }
        }
    }
}
