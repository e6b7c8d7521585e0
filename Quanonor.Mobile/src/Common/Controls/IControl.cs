/*
 * Gives a control one object slot, Tag, to read and write.
 */
namespace Quanonor.Mobile.Common.Controls
{
    public interface IControl
    {
        object Tag { get; set; }
    }
}
