/*
 * A bindable list row: each setter stores its value and calls OnPropertyChanged, so bound cells
 * follow every change. Select and Unselect set the flag and both colours together, keeping a row's
 * look in step with its state, with the selected background taken from one static colour shared by
 * all rows.
 */
using Quanonor.Mobile.Data;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.ListItems
{
    public class BaseListItem : BaseModel, IBaseListItem
    {
        /// <summary>
        /// Background colour of a selected row.
        /// </summary>
        public static Color QColor { get; set; }

        private string _text;
        private string _image;
        private int _cellId;
        private Color _textColor;
        private Color _backgroundColor;
        private bool _selected;

        public string Text { get { return _text; } set { _text = value; OnPropertyChanged(); } }
        public string Image { get { return _image; } set { _image = value; OnPropertyChanged(); } }
        public int CellId { get { return _cellId; } set { _cellId = value; OnPropertyChanged(); } }
        public Color TextColor { get { return _textColor; } set { _textColor = value; OnPropertyChanged(); } }
        public Color BackgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; OnPropertyChanged(); } }
        public bool Selected { get { return _selected; } set { _selected = value; OnPropertyChanged(); } }

        /// <summary>
        /// Virtual so derived rows can add to the look; QColor is read at call time, so changing it
        /// later leaves rows already selected in the old colour.
        /// </summary>
        public virtual void Select()
        {
            Selected = true;
            BackgroundColor = QColor;
            TextColor = Color.White;
        }

        public virtual void Unselect()
        {
            Selected = false;
            BackgroundColor = Color.White;
            TextColor = Color.Black;
        }
    }
}
