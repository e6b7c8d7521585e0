using Xamarin.Forms;
using Onkruiden.Core.Views;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Common;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Extensions;
using Quanonor.Mobile;
using Quanonor.Mobile.Common;
using Quanonor.Mobile.UI.Pages;
using Quanonor.Mobile.Queries;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.Common.Interfaces;
using Onkruiden.Core.Queries;
using Onkruiden.Core.Model.Data;

namespace Onkruiden.Core
{
    /// <summary>
    /// Class App.
    /// </summary>
    public class App : QApp
    {
        static Voorkeur _voorkeur;
        /// <summary>
        /// Loaded lazily on first access and cached for the life of the process; later changes
        /// stored elsewhere are not seen unless this field is replaced.
        /// </summary>
        public static Voorkeur Voorkeur { get { return _voorkeur ?? (_voorkeur = VoorkeurQueryHelper.Get()); } }

        public static string Version;

        #region VoorkeurTekstsn
        /// <summary>
        /// Gets the voorkeur tekst plant.
        /// </summary>
        /// <value>The voorkeur tekst plant.</value>
        public static string VoorkeurTekstPlant
        {
            get
            {

                // Both weed types selected takes priority over either one alone; with neither, the
                // "no weeds" text is returned.
                if (Voorkeur.Breedbladig && Voorkeur.Grassen) return TextResources.LblAlleOnkruiden;
                if (Voorkeur.Breedbladig) return TextResources.LblBreedbladig;
                if (Voorkeur.Grassen) return TextResources.LblGrassen;
                return TextResources.LblGeenOnkruiden;

            }
        }

        /// <summary>
        /// Gets the voorkeur tekst afbeeldingen.
        /// </summary>
        /// <value>The voorkeur tekst afbeeldingen.</value>
        public static string VoorkeurTekstAfbeeldingen
        {
            get
            {

                // Same precedence as the plant text: both stages first, then each alone, then
                // none.
                if (Voorkeur.Kiemplant && Voorkeur.Volwassen) return TextResources.LblAlleAfbeeldingen;
                if (Voorkeur.Kiemplant) return TextResources.LblKiemplant;
                if (Voorkeur.Volwassen) return TextResources.LblVolwassen;
                return TextResources.LblGeenAfbeeldingen;

            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="App" /> class.
        /// </summary>
        public App()
        {
            Init();
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            // The main page is set before Instance, so code running while the page is built cannot
            // use Instance yet.
            MainPage = GetMainPage();
            Instance = this;
        }

        /// <summary>
        /// Requires Init to have run, since Instance would be null otherwise.
        /// </summary>
        public static void Reset()
        {
            Instance.MainPage = GetMainPage();
        }

        /// <summary>
        /// Gets the main page.
        /// </summary>
        /// <returns>Page.</returns>
        public static Page GetMainPage()
        {
            var main = new MainPage();
            // On Android and Windows Mobile the main page is wrapped in a navigation page;
            // everywhere else it is returned bare.
            if (main.IsInPlatform(DeviceFamily.Android, DeviceFamily.WindowsMobile))
            {
                return new QBaseNavigationPage(main);
            }
            return main;
        }

        /// <summary>
        /// Configs this instance.
        /// </summary>
        public static async Task Setup()
        {
            // The name must be set before QueryHelper copies it below and before the database
            // helper runs.
            QConstants.DatabaseName = "ralletec";

            QueryHelper.DatabaseName = QConstants.DatabaseName;

            // set colors
            QLabel.QColor = Color.Black;
            QButton.QBackgroundColor = Constants.OrangeColor;
            QButton.QTextColor = Color.White;
            BaseListItem.QColor = Constants.OrangeColor;

            QBaseNavigationPage.TintColor = Constants.OrangeColor;
            QBaseNavigationPage.Textcolor = Color.White;

            // Creating the database, updating its tables and copying it run strictly in this
            // order, each awaited before the next begins.
            var helper = DependencyService.Get<ISqliteHelperRalletec>();
            await helper.MakeDatabase();
            await helper.UpdateTables();
            await helper.CopyDatabase();
        }
    }
}
