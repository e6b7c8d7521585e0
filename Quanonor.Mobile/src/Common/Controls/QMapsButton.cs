/*
 * Builds map search queries from an address and opens them in the platform maps app: Apple Maps on
 * iOS, or a geo: URI on Android. QMapsButton encodes the address once at construction, opens that
 * same query on tap, and hides itself when the address is blank.
 */
using System.Net;
using Quanonor.Mobile.Common.Utils;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Controls
{
    public static class MapsUtils
    {
        /// <summary>
        /// Each part is URL-encoded, and the parts are joined as
        /// street+number,postcode+city+country. For example, street "Main St", number "5", postcode
        /// "1234", city "Town" and country "NO" give "Main+St+5,1234+Town+NO", since UrlEncode also
        /// turns spaces into '+'. A null part becomes nothing and leaves its separators.
        /// </summary>
        public static string GetAddressParameters(Address adres)
        {
            return string.Format("{0}+{1},{2}+{3}+{4}", 
                                WebUtility.UrlEncode(adres.Straat),
                                WebUtility.UrlEncode(adres.Huisnummer),
                                WebUtility.UrlEncode(adres.PostCode),
                                WebUtility.UrlEncode(adres.Plaats),
                                WebUtility.UrlEncode(adres.Land));
        }

        public static void Navigate(Address adres)
        {
            // The parts are already encoded, so the joined string goes into the URI as it is.
            var combinedAddress = GetAddressParameters(adres);

            // On platforms other than iOS and Android, no case matches and nothing is opened.
            switch (Device.OS)
            {
                case TargetPlatform.iOS:
                    Device.OpenUri(new System.Uri(string.Format("http://maps.apple.com/?q={0}", combinedAddress)));
                    break;
                case TargetPlatform.Android:
                    Device.OpenUri(new System.Uri(string.Format("geo:0,0?q={0}", combinedAddress)));
                    break;
            }
        }

        /// <summary>
        /// The string goes into the URI unchanged, so pass text that is already encoded, such as
        /// the result of GetAddressParameters.
        /// </summary>
        public static void Navigate(string adres)
        {
            switch (Device.OS)
            {
                case TargetPlatform.iOS:
                    Device.OpenUri(new System.Uri(string.Format("http://maps.apple.com/?q={0}", adres)));
                    break;
                case TargetPlatform.Android:
                    Device.OpenUri(new System.Uri(string.Format("geo:0,0?q={0}", adres)));
                    break;
            }
        }
    }

    public class Address 
    {
        public string Straat { get; set; }
        public string Huisnummer { get; set; }
        public string PostCode { get; set; }
        public string Plaats { get; set; }
        public string Land { get; set; }
        public string Planeet = "Earth";
    }

    public class QMapsButton : Image
    {
        /// <summary>
        /// An override here changes both the stored Address and the query that a tap opens.
        /// </summary>
        protected virtual string GetAddressParameters(Address adres)
        {
            return MapsUtils.GetAddressParameters(adres);
        }

        public string Address { get; protected set; }
        public QMapsButton(Address adres, string icon)
        {
            // The value holds the encoded parts and is passed straight to Navigate(string), which
            // matches what Navigate(Address) sends.
            Address = GetAddressParameters(adres);

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The lambda reads Address at tap time, so a later change to Address in a subclass
                // changes what opens.
                tapGestureRecognizer.Tapped += (sender, args) => MapsUtils.Navigate(Address);

            GestureRecognizers.Add(tapGestureRecognizer);
            Source = (FileImageSource)icon;
            WidthRequest = 32;
            HeightRequest = 32;
            // The button is hidden when the address holds nothing but its separators.
            IsVisible = !string.IsNullOrEmpty(Address?.Trim('+', ','));
        }
    }
}
