/*
 * Checks the Quanonor.Mobile controls, pages, data layer and helpers one piece at a time inside
 * the test process. UI tests stack views on a page with PageWith and wrap it in OnScreen, whose Do
 * takes tap, show and ok commands and returns the screen text. Constructing an OnScreen also
 * selects the platform that later code sees, which the data test relies on without using the
 * result. Static values such as QButton.QBackgroundColor and DependencyService registrations stay
 * set after a test ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Quanonor.Mobile;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.Common.Data;
using Quanonor.Mobile.Common.Enums;
using Quanonor.Mobile.Common.Extensions;
using Quanonor.Mobile.Common.Helpers;
using Quanonor.Mobile.Common.Interfaces;
using Quanonor.Mobile.Common.ListItems;
using Quanonor.Mobile.Common.Utils;
using Quanonor.Mobile.Data;
using Quanonor.Mobile.UI.Pages;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Onkruiden.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Views are added in the order given, so the screen text lists them in that order.
        /// </summary>
        static ContentPage PageWith(params View[] views)
        {
            var stack = new StackLayout();
            foreach (var view in views)
                stack.Children.Add(view);
            return new ContentPage { Content = stack };
        }

        [Fact]
        public void CheckBoxesToggleCycleAndSwitch()
        {
            var box = new QCheckBox("off.png", "on.png") { Text = "Mee" };
            var changes = new List<bool>();
            box.CheckedChanged += (s, e) => changes.Add(e.Checked);
            var tristate = new TristateBox("yes.png", "no.png", "maybe.png");
            var binary = new TristateBox("yes.png", "no.png");
            var flips = new List<bool>();
            binary.CheckedChanged += (s, e) => flips.Add(e.Value);
            var screen = new OnScreen(PageWith(box, tristate, binary, new QSwitch()));

            // Tapping either the image or the text toggles the box, and each toggle raises
            // CheckedChanged with the new value.
            Assert.Contains("image: on.png", screen.Do("tap off.png"));
            Assert.Contains("image: off.png", screen.Do("tap Mee"));
            // Once the box is disabled a tap changes nothing: the events stay at on then off and
            // the box stays unchecked.
            box.Enabled = false;
            screen.Do("tap off.png");
            Assert.Equal(new[] { true, false }, changes);
            Assert.False(box.Checked);

            // With three images the box cycles from unchecked to indeterminate to checked; both
            // boxes show no.png at first, and this tap changes the tristate one.
            Assert.Contains("maybe.png", screen.Do("tap no.png"));
            Assert.Equal(TriState.Indeterminate, tristate.State);
            screen.Do("tap maybe.png");
            Assert.Equal(TriState.Checked, tristate.State);
            Assert.False(tristate.Checked);
            tristate.SetState(TriState.Indeterminate);
            Assert.Equal(TriState.Indeterminate, tristate.State);
            // The tristate box now shows maybe.png, so this tap reaches binary, the only one still
            // showing no.png.
            screen.Do("tap no.png");
            Assert.True(binary.Checked);
            // Setting CheckedProperty directly moves the state to Unchecked without a
            // CheckedChanged event, so flips still holds only the tap's true.
            binary.SetValue(TristateBox.CheckedProperty, false);
            Assert.Equal(TriState.Unchecked, binary.State);
            Assert.Equal(new[] { true }, flips);
            Assert.Contains("switch: on", screen.Do("tap switch: off"));
        }

        class Row : BaseListItem
        {
            public override string ToString() => Text;
        }

        [Fact]
        public void ListsSelectPageAndScroll()
        {
            var rows = new ObservableCollection<Row>(Enumerable.Range(1, 5).Select(i => new Row { Text = "rij " + i }));
            var list = new QListView<Row> { ItemsSource = rows, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            list.ItemTemplate.SetBinding(TextCell.TextProperty, "Text");
            var unselected = new List<string>();
            list.Unselected += (s, e) => unselected.Add(e.Item.Text);
            var endReached = 0;
            list.EndReached += (s, e) => endReached++;
            var multi = new QMultiSelectListView<Row> { ItemsSource = new ObservableCollection<Row> { new Row { Text = "x" }, new Row { Text = "y" } } };
            var dragged = new List<string>();
            var drag = new DragEventListView { ItemsSource = new ObservableCollection<BaseListItem>() };
            drag.ScrollStart += (s, e) => dragged.Add("start");
            drag.ScrollEnd += (s, e) => dragged.Add("end");
            var screen = new OnScreen(PageWith(list, multi, drag));

            screen.Do("tap rij 2");
            screen.Do("tap rij 4");
            // Selection is single: tapping rij 4 unselects rij 2, raises Unselected for it and
            // turns its background back to white. SelectedIndex counts from zero, so rij 4 is 3.
            Assert.Equal(new[] { false, false, false, true, false }, rows.Select(r => r.Selected));
            Assert.Equal(3, list.SelectedIndex);
            Assert.Equal(new[] { "rij 2" }, unselected);
            Assert.Equal(Color.White, rows[1].BackgroundColor);
            // EndReached must have fired exactly once while these five rows were shown and tapped.
            Assert.Equal(1, endReached);
            screen.Do("tap row: y");
            screen.Do("tap row: x");
            screen.Do("tap row: y");
            // The multi-select list toggles on each tap: y on, x on, y off, leaving only x.
            Assert.Equal(new[] { "x" }, multi.SelectedItems.Select(r => r.Text));
            screen.Do("tap scroll list");
            // One scroll of the drag list raises ScrollStart and then ScrollEnd.
            Assert.Equal(new[] { "start", "end" }, dragged);
            // Clearing ItemsSource on this list must throw.
            Assert.ThrowsAny<Exception>(() => list.ItemsSource = null);
        }

        [Fact]
        public void TabLayoutAndExpandView()
        {
            // Each key's strings label a tab button and its value is the page that tab shows; only
            // the active tab's page is on screen.
            var tabs = new QTabLayout(new Dictionary<string[], View>
            {
                { new[] { "Een" }, new Label { Text = "pagina een" } },
                { new[] { "Twee" }, new Label { Text = "pagina twee" } }
            }, false);
            var changed = new List<int>();
            tabs.TabChanged += (s, e) => changed.Add(e.Index);
            var expand = new QExpandView { Text = "Meer", Content = new Label { Text = "inhoud" }, DropdownHeight = 120 };
            var screen = new OnScreen(PageWith(tabs, expand));

            var first = screen.Do("show");
            Assert.Contains("pagina een", first);
            Assert.DoesNotContain("pagina twee", first);
            var second = screen.Do("tap button: Twee");
            Assert.Contains("pagina twee", second);
            Assert.DoesNotContain("pagina een", second);
            // A tap on a tab button raises TabChanged once, with that tab's zero-based index.
            Assert.Equal(new[] { 1 }, changed);
            tabs.SetActiveTab(0);
            // Switching back in code and hiding the buttons leaves page one visible without any
            // tab button.
            tabs.ShowButtons = false;
            var hidden = screen.Do("show");
            Assert.Contains("pagina een", hidden);
            Assert.DoesNotContain("button: Een", hidden);

            Assert.DoesNotContain("inhoud", screen.Do("show"));
            // The header label toggles the content. When expanded, its height is DropdownHeight
            // (120); when collapsed, it goes back to 0 and is off screen.
            Assert.Contains("label: inhoud", screen.Do("tap label: Meer"));
            Assert.True(expand.Expanded);
            Assert.Equal(120, expand.Content.HeightRequest);
            Assert.DoesNotContain("inhoud", screen.Do("tap label: Meer"));
            Assert.Equal(0, expand.Content.HeightRequest);
        }

        [Fact]
        public void LabelsButtonsAndInputs()
        {
            // QBackgroundColor is read when a button is made, so Knop stays red after the static
            // turns green, and green stays set for later tests.
            QButton.QBackgroundColor = Color.Red;
            var button = new QButton("Knop");
            QButton.QBackgroundColor = Color.Green;
            var label = new QLabel("Klik");
            var labelClicks = 0;
            label.Clicked += (s, e) => labelClicks++;
            var image = new QImageButton { ImageUrl = "knop.png" };
            var imageClicks = 0;
            image.Clicked += (s, e) => imageClicks++;
            var page = PageWith(button, label, image);
            // The info button shows an alert with the given title and text on the given page, and
            // ok closes it.
            var info = new QInfobutton("info.png", "Uitleg", "Zo werkt het", page, "Begrepen");
            ((StackLayout)page.Content).Children.Add(info);
            var screen = new OnScreen(page);

            Assert.Contains("button: Knop red", screen.Do("show"));
            screen.Do("tap label: Klik");
            screen.Do("tap knop.png");
            image.Enabled = false;
            // A disabled image button ignores taps, so each click counter ends at 1.
            screen.Do("tap knop.png");
            Assert.Equal(1, labelClicks);
            Assert.Equal(1, imageClicks);
            Assert.Contains("ALERT Uitleg: Zo werkt het", screen.Do("tap info.png"));
            screen.Do("ok");

            Assert.Equal(32, new QIcon("a.png").WidthRequest);
            Assert.Equal(3, new MultilineLabel().NumberOfLines);
            var row = new QDictionaryRow("Naam", "Distel");
            Assert.Equal("Distel", row.DictionaryLabel.Text);
            // Bounds are inclusive, so 10 is valid in 1 to 10 and 11 is not. Null and empty text
            // fail while the minimum is 1, but empty text passes once it is 0, and non-numeric
            // text makes IsValid throw FormatException.
            var entry = new QNumericEntry { MinValue = 1, MaxValue = 10 };
            entry.Text = "10";
            Assert.True(entry.IsValid);
            entry.Text = "11";
            Assert.False(entry.IsValid);
            entry.Text = null;
            Assert.False(entry.IsValid);
            entry.Text = "";
            Assert.False(entry.IsValid);
            entry.MinValue = 0;
            Assert.True(entry.IsValid);
            entry.Text = "tien";
            Assert.Throws<FormatException>(() => entry.IsValid);
        }

        /// <summary>
        /// Supplies its own ListView through GetList, which QMainPage hands out when this page is
        /// its Master.
        /// </summary>
        class Menu : QMenuPage
        {
            public readonly ListView List = new ListView();
            public override ListView GetList() => List;
        }

        [Fact]
        public void PagesWrapContentAndShowErrors()
        {
            var screen = new OnScreen(new ContentPage());
            var content = new QBaseContentPage { Title = "Home" };
            content.Content = new Label { Text = "tekst" };
            // Titles get a leading space, and setting Content wraps it in a ScrollView whose inner
            // view gets a white background.
            Assert.Equal(" Home", content.Title);
            Assert.IsType<ScrollView>(((ContentPage)content).Content);
            Assert.Equal(Color.White, ((ScrollView)content.Content).Content.BackgroundColor);
            Assert.IsType<StackLayout>(((ContentPage)new QBaseListPage("Lijst")).Content);
            // For this message, GetErrorMessage keeps the part from the opening parenthesis up to
            // the colon.
            Assert.Equal("(500) Internal Server Error", QBaseContentPage.GetErrorMessage(new Exception("The remote server returned (500) Internal Server Error: x")));
            QBaseNavigationPage.TintColor = Color.Orange;
            Assert.Equal(Color.Orange, new QBaseNavigationPage(new ContentPage()).BarBackgroundColor);

            var menu = new Menu { Title = "Menu" };
            var main = new QMainPage { Master = menu };
            main.SetDetail(content);
            Application.Current.MainPage = main;
            // SetDetail puts the page inside a NavigationPage.
            Assert.IsType<NavigationPage>(main.Detail);
            Assert.Same(menu.List, main.GetList());
            // HandleException on the page shows an Error alert with the exception message. After
            // ok its Loader is hidden, and Loader returns the same instance on each read.
            content.HandleException(new Exception("mislukt"));
            Assert.Contains("ALERT Error: mislukt", screen.Do("show"));
            screen.Do("ok");
            Assert.False(content.Loader.IsVisible);
            Assert.Same(content.Loader, content.Loader);
        }

        /// <summary>
        /// The button and MapsUtils.Navigate both open the address, so the opened line must appear
        /// twice. On Android it is a geo: query and on iOS an Apple Maps URL. Spaces become +, and
        /// the street with its number is joined to the postcode, town and country by a comma.
        /// </summary>
        [Theory]
        [InlineData("Android", "~ open geo:0,0?q=Dorpsstraat+1,1234+AB+Ede+Nederland")]
        [InlineData("iOS", "~ open http://maps.apple.com/?q=Dorpsstraat+1,1234+AB+Ede+Nederland")]
        public void MapsOpenTheAddress(string platform, string opened)
        {
            var address = new Address { Straat = "Dorpsstraat", Huisnummer = "1", PostCode = "1234 AB", Plaats = "Ede", Land = "Nederland" };
            var screen = new OnScreen(PageWith(new QMapsButton(address, "kaart.png")), platform);

            screen.Do("tap kaart.png");
            MapsUtils.Navigate(address);
            Assert.Equal(2, screen.Reports.ToString().Split('\n').Count(l => l.Trim() == opened));
        }

        class PopupLoader : IEntryPopupLoader
        {
            public EntryPopup Shown;
            public void ShowPopup(EntryPopup popup) => Shown = popup;
        }

        [Fact]
        public void EntryPopupShowsThroughTheLoader()
        {
            var loader = new PopupLoader();
            DependencyService.RegisterSingleton<IEntryPopupLoader>(loader);
            var popup = new EntryPopup("Naam", "Geef een naam");
            EntryPopupClosedArgs closed = null;
            popup.PopupClosed += (s, e) => closed = e;

            // Show hands the popup to the registered IEntryPopupLoader. Calling OnPopupClosed on
            // it raises PopupClosed with the text and the button, here the first of the default OK
            // and Cancel.
            popup.Show();
            loader.Shown.OnPopupClosed(new EntryPopupClosedArgs { Text = "Distel", Button = loader.Shown.Buttons[0] });
            Assert.Equal(new[] { "OK", "Cancel" }, popup.Buttons);
            Assert.Equal("Distel", closed.Text);
            Assert.Equal("OK", closed.Button);
        }

        class Setup : ISqliteHelper
        {
            public readonly List<string> Calls = new List<string>();
            public bool Exists;
            public bool DatabaseExists(string name) => Exists;
            public void MakeDatase(string name) => Calls.Add("make " + name);
            public void UpdateTables(string name) => Calls.Add("update " + name);
        }

        class TestApp : QApp
        {
        }

        [Table("PLANT")]
        class Plant : BaseModel
        {
            string _naam;
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public string Naam { get => _naam; set { _naam = value; OnPropertyChanged(); } }
        }

        [Fact]
        public void DataSetupTablesAndPaging()
        {
            new OnScreen(new ContentPage(), "Android");
            var setup = new Setup();
            DependencyService.RegisterSingleton<ISqliteHelper>(setup);
            // Setup makes the database only when it doesn't exist yet and updates its tables on
            // every call, so two calls give make, update, update.
            new TestApp().Setup("db");
            setup.Exists = true;
            new TestApp().Setup("db");
            Assert.Equal(new[] { "make db", "update db", "update db" }, setup.Calls);
            // On Android, set by the OnScreen above, the parameterless helper must throw; on UWP
            // at the end it gives a null Connection.
            Assert.Throws<Exception>(() => new QDatabaseHelper());

            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "q.db");
            using (var connection = new SQLiteConnection(file))
            {
                var helper = new QDatabaseHelper(connection);
                helper.CreateTable<Plant>();
                connection.InsertAll(Enumerable.Range(1, 7).Select(i => new Plant { Naam = "p" + i }));
                // This call returns the rows after the first five, p6 and p7, and sets count to
                // the total of 7.
                var page = connection.Table<Plant>().OrderBy(p => p.Id).Take(5, 5, out var count);
                Assert.Equal(7, count);
                Assert.Equal(new[] { "p6", "p7" }, page.Select(p => p.Naam));
                helper.DropTable<Plant>();
                // After DropTable, any query on the table throws SQLiteException.
                Assert.Throws<SQLiteException>(() => connection.Table<Plant>().Count());
            }
            var changed = new List<string>();
            var plant = new Plant();
            plant.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            plant.Naam = "x";
            // OnPropertyChanged called from the Naam setter reports the property's own name.
            Assert.Equal(new[] { "Naam" }, changed);
            new OnScreen(new ContentPage(), "UWP");
            Assert.Null(new QDatabaseHelper().Connection);
        }

        [Fact]
        public void Helpers()
        {
            var fromRgb = new ColorHelper(255, 128, 0);
            // ColorHelper turns 255, 128, 0 into upper-case hex without #, and reads 0A10FF back
            // as 10, 16 and 255. A leading # makes reading R throw FormatException.
            Assert.Equal("FF8000", fromRgb.Hex);
            var fromHex = new ColorHelper("0A10FF");
            Assert.Equal((10, 16, 255), (fromHex.R, fromHex.G, fromHex.B));
            Assert.Throws<FormatException>(() => new ColorHelper("#0A10FF").R);

            var code = CodeHandler.GenerateCode(12);
            Assert.Equal(12, code.Length);
            // Codes have the asked length and leave out I, L, O, 0 and 1; a one-letter alphabet
            // yields that letter repeated.
            Assert.DoesNotContain(code, c => "ILO01".Contains(c));
            Assert.Equal("aaa", CodeHandler.GenerateCode(3, "a"));

            Assert.True("Akkerdistel".Contains("DISTEL", StringComparison.OrdinalIgnoreCase));
            Assert.Equal("a", "/a/b".First("/"));
            Assert.Equal("", "//".First("/"));
            // With false, Replace matches regardless of case and replaces both A's; the short date
            // is day-month-year, with two digits each for day and month.
            Assert.Equal("xbx", "AbA".Replace("a", "x", false));
            Assert.Equal("03-02-2026", DateTimeExtensions.ToShortDateString(new DateTime(2026, 2, 3)));

            var seen = new List<int>();
            new[] { 1, 2 }.ForEach(seen.Add);
            Assert.Equal(new[] { 1, 2 }, seen);
            EventHandler<EventArgs<int>> handler = null;
            // Invoke on a null handler must not throw; once a handler is added, it gets the value
            // wrapped in EventArgs<int>.
            handler.Invoke(this, 1);
            var got = 0;
            handler += (s, e) => got = e.Value;
            handler.Invoke(this, 5);
            Assert.Equal(5, got);
            EventHandler<EventArgs> none = null;
            // TryInvoke reports false when there is no handler.
            Assert.False(none.TryInvoke(this, EventArgs.Empty));
            Assert.Equal("t", new Label { Text = "t" }.GetValue<string>(Label.TextProperty));
        }

        class Network : INetworkConnection
        {
            public bool Checked;
            public bool IsConnected => Checked;
            public void CheckNetworkConnection() => Checked = true;
        }

        [Fact]
        public void ConnectionScreenAndErrorAlerts()
        {
            var page = new ContentPage();
            var screen = new OnScreen(page);
            DependencyService.RegisterSingleton<INetworkConnection>(new Network());

            // The fake network reports connected only after CheckNetworkConnection, so this passes
            // only if the helper runs the check before reading IsConnected.
            Assert.True(ConnectionHelper.IsConnectedToInternet());
            // The screen dimensions match the default 360 by 640 settings.
            Assert.Equal(new Rectangle(0, 0, 360, 640), QApp.ScreenDimensions);
            ErrorHandler.HandleException("Fout", "kapot", "OK", page);
            Assert.Contains("ALERT Fout: kapot", screen.Do("show"));
        }
    }
}
