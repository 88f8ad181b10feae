/*
 * Declares four named values, numbered zero through three by default.
 */
namespace SystemRequirementsTester
{
    public enum LogCategories
    {
        Application,
        Localization,
        SystemInfoGathering,
        WebService
    }
}
