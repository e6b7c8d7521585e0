/*
 * A standard switch that adds a Tag property for attaching data.
 */
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public class QSwitch : Switch, IControl
    {
        #region IControl implementation
        public object Tag { get; set; }
        #endregion
    }
}
