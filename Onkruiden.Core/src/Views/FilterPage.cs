/*
 * Shows a filter screen for a list page: a background task loads all weeds and their large images
 * and links each image to its weed, then the main thread builds a search bar, four check boxes and
 * a reset button. Each control's handler writes its choice into App.Voorkeur, saves it and
 * recounts through GetFilteredDataSet. The counts are stored in App.Voorkeur and shown through the
 * bound FilterText label. GetFilteredDataSet narrows weeds by name prefix and leaf group, then
 * images by the remaining weeds and by growth stage. On leaving, the parent page's ResetFilter is
 * told whether any handler ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Model.Onkruiden;
using Onkruiden.Core.Queries;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.Common.Extensions;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;
using System.Threading.Tasks;
using static Quanonor.Mobile.QApp;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Domain;

namespace Onkruiden.Core.Views {

	/// <summary>
	/// Filter page opened from a list page of type T, which is told on leaving whether any filter
	/// changed.
	/// </summary>
	public class FilterPage<T> : BaseListPage where T : IOnkruidenListPage {

		/// <summary>
		/// Set to true by the search, check box and reset handlers, and handed to
		/// ParentPage.ResetFilter in OnDisappearing.
		/// </summary>
		private bool _updated;

		private string _filterText;
		/// <summary>
		/// Raises change notification under the name "FilterText", which the label built in
		/// OnAppearing binds to, so assigning this property refreshes the shown selection text.
		/// </summary>
		public string FilterText {
			get { return _filterText; }

			set {
				_filterText = value;
				OnPropertyChanged ("FilterText");
			}
		}

		public T ParentPage {
			get;
			private set;
		}

		/// <summary>
		/// The base receives the main page and the search label resource as the title.
		/// </summary>
		public FilterPage(T parentPage, QMainPage mainpage) : base(mainpage, TextResources.LblZoeken)
		{
			ParentPage = parentPage;
		}

		/// <summary>
		/// Filled by the background task in OnAppearing and read by GetFilteredDataSet in place of
		/// a new query when the reference is a FilterPage of OnkruidenPage or FotoPage.
		/// </summary>
		public List<Onkruid> AllOnkruiden;

		public List<Afbeelding> AllAfbeeldingen;

		private void SetFilterTekst()
		{
			FilterText = GetFilterText();
		}

		/// <summary>
		/// Runs the full filter on this page's loaded lists and saves both counts; GetFilterText
		/// reads those saved counts, so this must run before the text is rebuilt.
		/// </summary>
		public void SetFilterValues()
		{
			List<Onkruid> onk;
			List<Afbeelding> afb;
			GetFilteredDataSet (this, out onk, out afb);

			App.Voorkeur.OnkruidenCount = onk.Count;
			App.Voorkeur.AfbeeldingenCount = afb.Count;
			App.Voorkeur.Update ();
		}

		public string GetFilterText()
		{
			// LblSelectie is filled with the two preference texts followed by the weed count and
			// the image count.
			return string.Format (TextResources.LblSelectie, App.VoorkeurTekstPlant, App.VoorkeurTekstAfbeeldingen, App.Voorkeur.OnkruidenCount, App.Voorkeur.AfbeeldingenCount);
		}

		/// <summary>
		/// Picks its source list by the reference's exact type: a FilterPage of OnkruidenPage or
		/// FotoPage supplies its cached AllOnkruiden, and any other page, including a FilterPage of
		/// another T, causes a fresh query.
		/// </summary>
		public static void GetFilteredDataSet(Page reference, out List<Onkruid> onkruiden)
		{
			if (reference is FilterPage<OnkruidenPage> || reference is FilterPage<FotoPage>) {
				var plantenLijst = reference as FilterPage<OnkruidenPage>;
				onkruiden = plantenLijst != null ? plantenLijst.AllOnkruiden : ((FilterPage<FotoPage>)reference).AllOnkruiden;
			} else {
				onkruiden = OnkruidQueryHelper.GetAll ();
			}

			// Case-insensitive prefix match on the name; a null or empty search text skips this
			// step.
			if (!string.IsNullOrEmpty (App.Voorkeur.SearchText)) {
				onkruiden = onkruiden.Where (o => o.Naam.ToLower ().StartsWith (App.Voorkeur.SearchText.ToLower ())).ToList ();
			}

			// With both groups on, no group filter applies. With one on, only weeds having a
			// lower-cased KenmerkWaarde equal to that group's word remain, e.g. Breedbladig true
			// and Grassen false keeps only "breedbladig" weeds. With both off, the result is
			// empty.
			if ((!App.Voorkeur.Breedbladig || !App.Voorkeur.Grassen)) {
				if (App.Voorkeur.Breedbladig && !App.Voorkeur.Grassen) {
					onkruiden = onkruiden.Where (o => o.KenmerkWaarden.Select (k => k.KenmerkWaarde.ToLower ()).Contains ("breedbladig")).ToList ();
				} else if (!App.Voorkeur.Breedbladig && App.Voorkeur.Grassen) {
					onkruiden = onkruiden.Where (o => o.KenmerkWaarden.Select (k => k.KenmerkWaarde.ToLower ()).Contains ("grassen")).ToList ();
				} else {
					onkruiden = new List<Onkruid>();
				}
			}
		}

		/// <summary>
		/// Filters weeds first with the other overload, so images depend on the search text and
		/// group switches as well as the stage switches.
		/// </summary>
		public static void GetFilteredDataSet(Page reference, out List<Onkruid> onkruiden, out List<Afbeelding> afbeeldingen)
		{
			GetFilteredDataSet (reference, out onkruiden);

			if (reference is FilterPage<OnkruidenPage> || reference is FilterPage<FotoPage>) {
				var plantenLijst = reference as FilterPage<OnkruidenPage>;
				// Images come from the same cache as the weeds when the reference is one of the
				// two filter page types, otherwise from a fresh query.
				afbeeldingen = plantenLijst != null ? plantenLijst.AllAfbeeldingen : ((FilterPage<FotoPage>)reference).AllAfbeeldingen;
			} else {
				afbeeldingen = AfbeeldingQueryHelper.GetAllWithLargeAfbeelding ();
			}

			// Keeps only images of surviving weeds: if weeds 3 and 7 remain, only images whose
			// OnkruidId is 3 or 7 stay.
			List<int> onkruidIds = onkruiden.Select (o => o.Id).ToList();
			afbeeldingen = afbeeldingen.Where (a => onkruidIds.Contains(a.OnkruidId)).ToList();

			// Same pattern as the group filter: one stage on keeps images whose upper-cased
			// AfbeeldingType equals KI or VO, and both off gives an empty list.
			if ((!App.Voorkeur.Kiemplant || !App.Voorkeur.Volwassen)) {
				if (App.Voorkeur.Kiemplant && !App.Voorkeur.Volwassen) {
					afbeeldingen = afbeeldingen.Where (a => a.AfbeeldingType.ToUpper () == AfbeeldingType.KI).ToList ();
				} else if (!App.Voorkeur.Kiemplant && App.Voorkeur.Volwassen) {
					afbeeldingen = afbeeldingen.Where (a => a.AfbeeldingType.ToUpper () == AfbeeldingType.VO).ToList ();
				} else {
					afbeeldingen = new List<Afbeelding> ();
				}
			}
		}

		#region events

		/// <summary>
		/// Rebuilds the whole page content each time it appears; the data queries run off the main
		/// thread and the controls are created on it afterwards.
		/// </summary>
		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// Read here, before the background task starts.
			var parentPage = ParentPage;
			List<Onkruid> onkruiden = null;
			List<Afbeelding> afbeeldingen = null;

			Task.Run (() => {
				try {
					ParentPage = parentPage;

					AllOnkruiden = OnkruidQueryHelper.GetAll();
					AllAfbeeldingen = AfbeeldingQueryHelper.GetAllWithLargeAfbeelding();
					// Single throws when an image's OnkruidId matches no weed or several, which
					// the catch below passes to the parent page.
					AllAfbeeldingen.ForEach (a => a.Onkruid = AllOnkruiden.Single (o => o.Id == a.OnkruidId));

					GetFilteredDataSet(this, out onkruiden, out afbeeldingen);

					// Controls and bindings must be created on the main thread, so the rest of the
					// setup is posted there once the data is loaded.
					Device.BeginInvokeOnMainThread(() => {
						var filterTekst = new QLabel () {
							TextColor = Color.White,
							BackgroundColor = Color.Black,
							HorizontalOptions = LayoutOptions.FillAndExpand
						};

						// Resolves against this page because BindingContext is set to this further
						// down.
						filterTekst.SetBinding (QLabel.TextProperty, "FilterText");
				
						// Counts are computed before the text, since the text reads the stored
						// counts.
						SetFilterValues();
						SetFilterTekst();

						//search
						var search = new SearchBar () { 
							Text = App.Voorkeur.SearchText,
							Placeholder = TextResources.LblSearchPlaceHolder
						};

						search.TextChanged += (sender, args) => {

							// The search text is stored lower-cased, and a null new value becomes
							// empty; SetFilterValues then saves the preferences.
							App.Voorkeur.SearchText = (args.NewTextValue ?? string.Empty).ToLower();

							// The counts come from the whole filter: the name match together with the
							// group and stage switches.
							SetFilterValues();

							FilterText = GetFilterText ();
							_updated = true;
						};

						//group filter
						var layout = new StackLayout ();

						layout.Children.Add (new CustomHeader (TextResources.LblFilterOnkruidgroep));



						//switch breedbladig
						var breedBladigSwitch = new QCheckBox ("unchecked.png", "checked.png", 32) {
							HorizontalOptions = LayoutOptions.EndAndExpand,
							Checked = App.Voorkeur.Breedbladig
						};

						//switch grassen
						var grassenSwitch = new QCheckBox ("unchecked.png", "checked.png", 32) {
							HorizontalOptions = LayoutOptions.EndAndExpand,
							Checked = App.Voorkeur.Grassen
						};

						//handler breedbladig
						breedBladigSwitch.CheckedChanged += (object sender, QCheckBoxEventArgs args) => {
							// Each check box handler follows the same steps: store the choice,
							// save, recount, then rebuild the selection text with the same format
							// GetFilterText uses.
							App.Voorkeur.Breedbladig = args.Checked;
							App.Voorkeur.Update();

							SetFilterValues();

							FilterText = string.Format (TextResources.LblSelectie, App.VoorkeurTekstPlant, App.VoorkeurTekstAfbeeldingen, App.Voorkeur.OnkruidenCount, App.Voorkeur.AfbeeldingenCount);

							_updated = true;
						};

						//handler grassen
						grassenSwitch.CheckedChanged += (object sender, QCheckBoxEventArgs args) => {
							App.Voorkeur.Grassen = args.Checked;
							App.Voorkeur.Update();

							SetFilterValues();

							FilterText = string.Format (TextResources.LblSelectie, App.VoorkeurTekstPlant, App.VoorkeurTekstAfbeeldingen, App.Voorkeur.OnkruidenCount, App.Voorkeur.AfbeeldingenCount);

							_updated = true;
						};

						var breedbladigLabel = new QLabel (TextResources.LblBreedbladig) {
							VerticalOptions = LayoutOptions.CenterAndExpand
						};
						var grassenLabel = new QLabel (TextResources.LblGrassen){
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var breedbladigLayout = new StackLayout () {
							Padding = new Thickness (5), 
							Orientation = StackOrientation.Horizontal, 
							Children = { breedbladigLabel, breedBladigSwitch }
						};

						var grassenLayout = new StackLayout () {
							Padding = new Thickness (5), 
							Orientation = StackOrientation.Horizontal, 
							Children = { grassenLabel, grassenSwitch }
						};

						layout.Children.Add (breedbladigLayout);
						layout.Children.Add (grassenLayout);

						layout.Children.Add (new CustomHeader (TextResources.LblFilterGroeistadium));

						//kiemplant
						var kiemplantSwitch = new QCheckBox ("unchecked.png", "checked.png", 32) {
							HorizontalOptions = LayoutOptions.EndAndExpand,
							Checked = App.Voorkeur.Kiemplant
						};

						//volwassen
						var volwassenSwitch = new QCheckBox ("unchecked.png", "checked.png", 32) {
							HorizontalOptions = LayoutOptions.EndAndExpand,
							Checked = App.Voorkeur.Volwassen
						};

						//handler kiemplant
						kiemplantSwitch.CheckedChanged += (object sender, QCheckBoxEventArgs args) => {
							// Growth-stage switches affect only the image count, since weeds are
							// not filtered by stage.
							App.Voorkeur.Kiemplant = args.Checked;
							App.Voorkeur.Update();

							SetFilterValues();

							FilterText = string.Format (TextResources.LblSelectie, App.VoorkeurTekstPlant, App.VoorkeurTekstAfbeeldingen, App.Voorkeur.OnkruidenCount, App.Voorkeur.AfbeeldingenCount);

							_updated = true;
						};

						//handler volwassen
						volwassenSwitch.CheckedChanged += (object sender, QCheckBoxEventArgs args) => {
							App.Voorkeur.Volwassen = args.Checked;
							App.Voorkeur.Update();

							SetFilterValues();

							FilterText = string.Format (TextResources.LblSelectie, App.VoorkeurTekstPlant, App.VoorkeurTekstAfbeeldingen, App.Voorkeur.OnkruidenCount, App.Voorkeur.AfbeeldingenCount);

							_updated = true;
						};

						var kiemplantLabel = new QLabel (TextResources.LblKiemplant){
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var volwassenLabel = new QLabel (TextResources.LblVolwassen){
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var kiemplantLayout = new StackLayout () {
							Padding = new Thickness (5), 
							Orientation = StackOrientation.Horizontal, 
							Children = { kiemplantLabel, kiemplantSwitch }
						};

						var volwassenLayout = new StackLayout () {
							Padding = new Thickness (5), 
							Orientation = StackOrientation.Horizontal, 
							Children = { volwassenLabel, volwassenSwitch }
						};

						layout.Children.Add (kiemplantLayout);
						layout.Children.Add (volwassenLayout);

						//default button
						var defaultButton = new QButton (TextResources.BtnHerstellen);
						// On Windows device families the button is a quarter of the screen width
						// and centred.
						if(DeviceFamilyExtensions.IsInPlatform(this, DeviceFamily.WindowsMobile, DeviceFamily.Windows)) {
							defaultButton.WidthRequest = ScreenDimensions.Width / 4;
							defaultButton.HorizontalOptions = LayoutOptions.Center;
						}
						// Resets the controls and then writes all five preferences directly, so
						// the stored state ends at all switches on and no search text whatever the
						// control handlers did meanwhile.
						defaultButton.Clicked += (sender, args) => {
							_updated = true;

							search.Text = string.Empty;
							breedBladigSwitch.Checked = true;
							grassenSwitch.Checked = true;
							kiemplantSwitch.Checked = true;
							volwassenSwitch.Checked = true;

							App.Voorkeur.Grassen = true;
							App.Voorkeur.Breedbladig = true;
							App.Voorkeur.Volwassen = true;
							App.Voorkeur.Kiemplant = true;
							App.Voorkeur.SearchText = string.Empty;
							App.Voorkeur.Update();

							SetFilterValues();

							SetFilterTekst();
						};

						// finalize page layout
						this.BindingContext = this;

						// Windows device families get a 20 unit margin around the content; others
						// get none.
						var left = new Thickness(0);
						if(DeviceFamilyExtensions.IsInPlatform(this, DeviceFamily.WindowsMobile, DeviceFamily.Windows))
						{
							left = new Thickness(20);
						}
						Content = new ScrollView() { 
							Content = new StackLayout() { 
								Padding = left,
								Spacing = 0,
								Children = {
									filterTekst,
									search,
									new StackLayout()
									{
										Padding = new Thickness(5), 
										Children = {
											layout,
											defaultButton
										},
									}
								}
							}
						};
					});
				} catch (Exception ex) {
					// Exceptions from loading or building are shown by the parent page, posted to
					// the main thread.
					Device.BeginInvokeOnMainThread (() => ParentPage.HandleException (ex));
				}
			});
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();

			// The parent learns whether any filter control was used while this page was shown.
			ParentPage.ResetFilter(_updated);
		}
		#endregion
	}
}
