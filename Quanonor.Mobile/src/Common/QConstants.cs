/*
 * Holds app-wide static settings, namely the database name and the current Omgeving. Constructing
 * an instance always throws, so use only the static members.
 */
using System;
using Quanonor.Mobile.Common.Enums;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common
{
    public class QConstants
    {
        public QConstants()
        {
            throw new Exception("This class is not meant to be instantiated");
        }

        public static string DatabaseName = "quickstartmobile_db";

        public static Omgeving Omgeving { get; set; }
    }
}
