/*
 * A list row's text and selected flag, switched by Select and Unselect.
 */
namespace Quanonor.Mobile.Common.ListItems
{
    public interface IBaseListItem
    {
        string Text { get; set; }
        bool Selected { get; set; }
        void Select();
        void Unselect();
    }
}
