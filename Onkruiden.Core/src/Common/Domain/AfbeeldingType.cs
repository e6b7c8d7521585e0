/*
 * Holds the string constants KI and VO in one static class for shared use.
 */
namespace Onkruiden.Core.Common.Domain
{
    public static class AfbeeldingType
    {
        public const string KI = "KI";
        public const string VO = "VO";
    }
}
