namespace Quanonor.Mobile.Common.Controls
{
    /// <summary>
    /// Implemented by the platform; shows the popup and reports through EntryPopup.OnPopupClosed.
    /// </summary>
    public interface IEntryPopupLoader
    {
        void ShowPopup(EntryPopup popup);
    }
}
