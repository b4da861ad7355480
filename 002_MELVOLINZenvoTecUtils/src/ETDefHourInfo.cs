/*
 * Holds two time values as plain strings, DefTime and EndTime, with no checks.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    public struct ETDefHourInfo
    {
        public string DefTime;
        public string EndTime;
    }
}
