/*
 * An enum with no named members; its values are bare numbers.
 */
namespace Quanonor.Mobile.Common.Enums
{
    public enum Omgeving
    {
    }
}
