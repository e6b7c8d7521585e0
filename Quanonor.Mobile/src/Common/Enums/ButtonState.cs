/*
 * Names button states; Primary is its only member.
 */
namespace Quanonor.Mobile.Common.Enums
{
    public enum ButtonState
    {
        Primary
    }
}
