/*
 * Three named states; Checked comes first, so it is the default, zero.
 */
namespace Quanonor.Mobile.Common.Enums
{
    public enum TriState
    {
        Checked,
        Unchecked,
        Indeterminate
    }
}
