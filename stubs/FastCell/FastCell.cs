// Stand-in for the FastCell library (TwinTechs.Controls), which no registry serves: a ViewCell that
// builds its layout once and binds it again for every binding context it is given.
using Xamarin.Forms;

namespace TwinTechs.Controls
{
    public abstract class FastCell : ViewCell
    {
        bool _initialized;

        protected abstract void InitializeCell();

        protected abstract void SetupCell(bool isRecycled);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext == null)
                return;
            var isRecycled = _initialized;
            if (!_initialized)
            {
                InitializeCell();
                _initialized = true;
            }
            SetupCell(isRecycled);
        }
    }

    public interface IFastCellCache
    {
    }
}
