/*
 * Names a swipe direction as left, right or none.
 */
namespace Onkruiden.Core.Common.Enums
{
    public enum SwipeDirection
    {
        Left,
        Right,
        None
    }
}
