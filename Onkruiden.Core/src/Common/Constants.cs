/*
 * Shared app constants on top of QConstants: hex strings for the orange accent and white
 * background, with their parsed Colors, plus the user database name.
 */
using Quanonor.Mobile.Common;
using Xamarin.Forms;

namespace Onkruiden.Core.Common
{
    public class Constants : QConstants
    {
        public const string OrangeColorHex = "ec922d";
        /// <summary>
        /// Parsed from the hex string once, when the class is initialised.
        /// </summary>
        public static readonly Color OrangeColor = Color.FromHex(OrangeColorHex);
        public const string BackGroundHex = "ffffff";
        public static readonly Color BackGroundColor = Color.FromHex(BackGroundHex);

        public const string UserDatabaseName = "base_user_db";
    }
}
