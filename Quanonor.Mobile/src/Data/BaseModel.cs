/*
 * Base class for models that notify bindings when properties change. A setter calls
 * OnPropertyChanged with no argument, and the compiler supplies the calling member's name as the
 * property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Quanonor.Mobile.Data
{
    public abstract class BaseModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The local copy keeps the null check and the call on the same delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
