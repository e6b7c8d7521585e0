// Stand-in for the phone platform: a renderer's part as text. It shows the page in view with
// everything the user can act on numbered, and carries out the user's actions through what
// Xamarin.Forms offers a renderer.
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Quanonor.Mobile.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    class Screen
    {
        readonly Phone _phone;
        readonly List<(string Caption, Action<string> Act)> _actions = new List<(string, Action<string>)>();
        readonly ConditionalWeakTable<ListView, object> _scrolledTo = new ConditionalWeakTable<ListView, object>();
        readonly ConditionalWeakTable<Cell, object> _appeared = new ConditionalWeakTable<Cell, object>();
        List<Page> _inView = new List<Page>();
        StringBuilder _text;

        public ConcurrentQueue<AlertArguments> Alerts { get; } = new ConcurrentQueue<AlertArguments>();

        public Screen(Phone phone)
        {
            _phone = phone;
        }

        #region Showing

        public string Render(Application app)
        {
            for (var i = 0; i < 10 && UpdatePagesInView(app); i++)
                _phone.RunUntilIdle();
            _actions.Clear();
            _text = new StringBuilder();
            if (Alerts.TryPeek(out var alert))
            {
                Line(0, "ALERT " + alert.Title + ": " + alert.Message);
                if (alert.Accept != null)
                    Line(1, "ok: " + alert.Accept);
                Line(1, (alert.Accept != null ? "cancel: " : "ok: ") + alert.Cancel);
                return _text.ToString();
            }
            foreach (var page in _inView)
                ShowPage(page);
            _text.AppendLine();
            return _text.ToString();
        }

        /// <summary>
        /// Finds the pages in view from the application's main page down, enables them as a renderer
        /// does, and sends appearing and disappearing. True when the pages in view changed.
        /// </summary>
        bool UpdatePagesInView(Application app)
        {
            var path = new List<Page>();
            var page = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (page != null)
            {
                path.Add(page);
                page.IsPlatformEnabled = true;
                switch (page)
                {
                    case NavigationPage navigation: page = navigation.CurrentPage; break;
                    case MasterDetailPage masterDetail when IsSplit(masterDetail):
                        path.Add(masterDetail.Master);
                        Enable(masterDetail.Master);
                        page = masterDetail.Detail;
                        break;
                    case MasterDetailPage masterDetail: page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail; break;
                    case CarouselPage carousel: page = carousel.CurrentPage; break;
                    default: page = null; break;
                }
            }
            var leaf = path.Last();
            Enable(leaf);
            // The leaf page gets the whole screen here; a device first takes out room for the
            // status bar, navigation bar and toolbar.
            leaf.Layout(new Rectangle(0, 0, _phone.Settings.ScreenWidth, _phone.Settings.ScreenHeight));
            if (path.SequenceEqual(_inView))
                return false;
            foreach (var gone in _inView.Except(path).Reverse())
                gone.SendDisappearing();
            foreach (var shown in path)
                shown.SendAppearing();
            _inView = path;
            return true;
        }

        /// <summary>
        /// Beyond a phone the menu stands beside the detail page, as a split view.
        /// </summary>
        static bool IsSplit(MasterDetailPage masterDetail)
        {
            return masterDetail.MasterBehavior == MasterBehavior.Split
                || masterDetail.MasterBehavior == MasterBehavior.Default && Device.Idiom != TargetIdiom.Phone;
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Enable(child);
        }

        void ShowPage(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    if (navigation.Navigation.NavigationStack.Count > 1)
                        Act(0, "up (back arrow)", _ => navigation.PopAsync());
                    break;
                case MasterDetailPage masterDetail when !IsSplit(masterDetail):
                    Act(0, masterDetail.IsPresented ? "close menu" : "open menu", _ => masterDetail.IsPresented = !masterDetail.IsPresented);
                    break;
                case CarouselPage carousel:
                    var index = carousel.Children.IndexOf(carousel.CurrentPage);
                    Act(0, "swipe pages: " + (index + 1) + " of " + carousel.Children.Count, position => carousel.CurrentPage = carousel.Children[int.Parse(position)]);
                    break;
            }
            if (!string.IsNullOrWhiteSpace(page.Title))
                Line(0, "# " + page.Title.Trim());
            foreach (var item in page.ToolbarItems)
                Act(0, "toolbar: " + item.Text + " (" + Describe(item.IconImageSource) + ")", _ => ((IMenuItemController)item).Activate());
            if (page is ContentPage content && content.Content != null)
                ShowView(content.Content, 1);
        }

        void ShowView(View view, int indent)
        {
            if (view == null || !view.IsVisible || view.HeightRequest == 0)
                return;
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (view.Opacity <= 0)
            {
                // A faded-out view shows nothing, but the phone still passes it the taps it gets.
                if (!taps.Any())
                    return;
                Line(indent, "(faded out)");
            }
            Action<string> tapped = null;
            if (taps.Any())
                tapped = _ => taps.ForEach(tap => tap.SendTapped(view));
            switch (view)
            {
                case Label label:
                    Show(indent, "label: " + label.Text, tapped);
                    break;
                case Button button:
                    // Only Clicked is raised here; a device also sends Pressed before it and
                    // Released after it.
                    Act(indent, "button: " + button.Text + (button.ImageSource != null ? " (" + Describe(button.ImageSource) + ")" : "")
                        + (button.BackgroundColor != Color.Default ? " " + ColorName(button.BackgroundColor) : ""), _ => button.SendClicked());
                    break;
                case SearchBar search:
                    // The whole text is set at once, giving one TextChanged; typing on a device
                    // changes it letter by letter, and no command here presses the search key, so
                    // SearchButtonPressed never fires.
                    Act(indent, "search: \"" + search.Text + "\" (" + search.Placeholder + ")", text => search.Text = text);
                    break;
                case Entry entry:
                    // Text is set in one step, so TextChanged fires once, and no command sends
                    // Completed, which a device raises on the return key.
                    Act(indent, "entry: \"" + entry.Text + "\" (" + entry.Placeholder + ")", text => entry.Text = text);
                    break;
                case Switch toggle:
                    Act(indent, "switch: " + (toggle.IsToggled ? "on" : "off"), _ => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case Image image:
                    ShowImage(image, indent, tapped);
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Line(indent, "(loading)");
                    break;
                case ListView list:
                    ShowList(list, indent);
                    break;
                case CarouselView carousel:
                    ShowCarousel(carousel, indent);
                    break;
                case ScrollView scroll:
                    ShowView(scroll.Content, indent);
                    break;
                case ContentView contentView:
                    Show(indent, "(tap)", tapped, onlyWhenTappable: true);
                    ShowView(contentView.Content, indent + (tapped != null ? 1 : 0));
                    break;
                case Layout layout:
                    Show(indent, "(tap)", tapped, onlyWhenTappable: true);
                    foreach (var child in ((ILayoutController)layout).Children.OfType<View>())
                        ShowView(child, indent + (tapped != null ? 1 : 0));
                    break;
            }
        }

        void ShowImage(Image image, int indent, Action<string> tapped)
        {
            var caption = "image: " + Describe(image.Source);
            var gestured = false;
            if (image.Scale != 1 || image.TranslationX != 0 || image.TranslationY != 0)
                caption += string.Format(CultureInfo.InvariantCulture, " zoomed {0:0.##}x, moved {1:0.#},{2:0.#}", image.Scale, image.TranslationX, image.TranslationY);
            if (image.GestureRecognizers.OfType<PinchGestureRecognizer>().FirstOrDefault() is IPinchGestureController pinch)
            {
                Act(indent, caption + " (pinch)", factor =>
                {
                    var center = new Point(0.5, 0.5);
                    pinch.SendPinchStarted(image, center);
                    // A device sends many pinch updates, each scale relative to the update before;
                    // here a single update carries the whole factor, centred on the image.
                    pinch.SendPinch(image, double.Parse(factor, CultureInfo.InvariantCulture), center);
                    pinch.SendPinchEnded(image);
                });
                caption = "same image";
                gestured = true;
            }
            if (image.GestureRecognizers.OfType<PanGestureRecognizer>().FirstOrDefault() is IPanGestureController pan)
            {
                Act(indent, caption + " (pan)", distance =>
                {
                    var xy = distance.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d => double.Parse(d, CultureInfo.InvariantCulture)).ToArray();
                    pan.SendPanStarted(image, 1);
                    // Here one pan update carries the whole distance, with gesture id 1 every
                    // time; a device sends running totals over many updates as the finger moves.
                    pan.SendPan(image, xy[0], xy[1], 1);
                    pan.SendPanCompleted(image, 1);
                });
                gestured = true;
            }
            if (!gestured)
                Show(indent, caption, tapped);
        }

        void ShowList(ListView list, int indent)
        {
            if (!_scrolledTo.TryGetValue(list, out _))
            {
                _scrolledTo.Add(list, null);
                ((IListViewController)list).ScrollToRequested += (sender, args) =>
                {
                    _scrolledTo.AddOrUpdate(list, ((ITemplatedItemsListScrollToRequestedEventArgs)args).Item);
                };
                list.IsPlatformEnabled = true;
            }
            _scrolledTo.TryGetValue(list, out var scrollTarget);
            if (list is DragEventListView dragList)
                Act(indent, "scroll list", _ =>
                {
                    dragList.OnScrollStart(EventArgs.Empty);
                    dragList.OnScrollEnd(EventArgs.Empty);
                });
            // Every templated row is shown and can be tapped here, not only the rows a device
            // would have on screen.
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    Line(indent, "group: " + DescribeCell(group.HeaderContent));
                    for (var i = 0; i < group.Count; i++)
                    {
                        int groupIndex = g, inGroupIndex = i;
                        ShowRow(list, group[i], indent + 1, scrollTarget, cell => list.NotifyRowTapped(groupIndex, inGroupIndex, cell));
                    }
                }
            }
            else
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var index = i;
                    ShowRow(list, items[i], indent, scrollTarget, cell => list.NotifyRowTapped(index, cell));
                }
            }
        }

        void ShowRow(ListView list, Cell cell, int indent, object scrollTarget, Action<Cell> tap)
        {
            // Appearing is sent once per cell and Disappearing never; a device sends both as rows
            // scroll into and out of view.
            if (!_appeared.TryGetValue(cell, out _))
            {
                _appeared.Add(cell, null);
                list.SendCellAppearing(cell);
            }
            var marker = scrollTarget != null && Equals(cell.BindingContext, scrollTarget) ? "(scrolled to) " : "";
            Act(indent, "row: " + marker + DescribeCell(cell), _ => tap(cell));
        }

        void ShowCarousel(CarouselView carousel, int indent)
        {
            var items = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            Act(indent, "swipe carousel: " + (carousel.Position + 1) + " of " + items.Count, position => carousel.Position = int.Parse(position));
            if (carousel.Position < 0 || carousel.Position >= items.Count || !(carousel.ItemTemplate?.CreateContent() is View view))
                return;
            view.BindingContext = items[carousel.Position];
            ShowView(view, indent + 1);
        }

        string DescribeCell(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    return textCell.Text;
                case ViewCell viewCell:
                    var parts = new List<string>();
                    Collect(viewCell.View, parts);
                    return string.Join(" | ", parts);
                default:
                    return cell?.ToString();
            }
        }

        void Collect(View view, List<string> parts)
        {
            if (view == null || !view.IsVisible)
                return;
            switch (view)
            {
                case Label label: parts.Add(label.Text); break;
                case Image image: parts.Add(Describe(image.Source)); break;
                case Layout layout:
                    if (layout.BackgroundColor != Color.Default && layout.BackgroundColor != Color.White && layout.BackgroundColor != Color.Transparent)
                        parts.Add(ColorName(layout.BackgroundColor));
                    foreach (var child in ((ILayoutController)layout).Children.OfType<View>())
                        Collect(child, parts);
                    break;
            }
        }

        string Describe(ImageSource source)
        {
            switch (source)
            {
                case null: return "no image";
                case FileImageSource file: return file.File;
                case StreamImageSource stream:
                    try
                    {
                        using (var data = stream.Stream(CancellationToken.None).Result)
                        using (var copy = new MemoryStream())
                        {
                            data.CopyTo(copy);
                            return "picture of " + copy.Length + " bytes";
                        }
                    }
                    catch (Exception e)
                    {
                        // As a renderer does: the failed image is logged and shown as none.
                        _phone.Report("image failed to load: " + e.GetBaseException().Message);
                        return "image that failed to load";
                    }
                default: return source.ToString();
            }
        }

        static string ColorName(Color color)
        {
            if (color == Color.Green) return "green";
            if (color == Color.Red) return "red";
            return "#" + ((int)(color.R * 255)).ToString("X2") + ((int)(color.G * 255)).ToString("X2") + ((int)(color.B * 255)).ToString("X2");
        }

        void Line(int indent, string text)
        {
            _text.Append(' ', indent * 2).AppendLine(text);
        }

        void Show(int indent, string caption, Action<string> tapped, bool onlyWhenTappable = false)
        {
            if (tapped != null)
                Act(indent, caption, tapped);
            else if (!onlyWhenTappable)
                Line(indent, caption);
        }

        void Act(int indent, string caption, Action<string> act)
        {
            _actions.Add((caption, act));
            Line(indent, "[" + _actions.Count + "] " + caption);
        }

        #endregion

        #region Acting

        /// <summary>
        /// tap N|text, type N text, swipe N position, pinch N factor, pan N dx dy, back, ok, cancel,
        /// quit. A text names the first action whose caption contains it.
        /// </summary>
        public void Execute(string command)
        {
            var words = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            var rest = words.Length > 1 ? words[1] : "";
            if (verb == "" || verb == "show")
                return;
            if (Alerts.TryPeek(out var alert))
            {
                if (verb != "ok" && verb != "cancel")
                    throw new InvalidOperationException("answer the alert with ok or cancel");
                Alerts.TryDequeue(out _);
                alert.SetResult(verb == "ok" && alert.Accept != null);
                return;
            }
            switch (verb)
            {
                case "quit":
                    _phone.Close();
                    return;
                case "back":
                    Back();
                    return;
                case "tap":
                    Find(rest).Act(null);
                    return;
                case "type":
                case "swipe":
                case "pinch":
                case "pan":
                    var target = rest.Split(new[] { ' ' }, 2);
                    Find(target[0]).Act(target.Length > 1 ? target[1] : "");
                    return;
                default:
                    throw new InvalidOperationException("unknown command " + verb);
            }
        }

        (string Caption, Action<string> Act) Find(string what)
        {
            if (int.TryParse(what, out var number))
                return _actions[number - 1];
            return _actions.First(a => a.Caption.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// The hardware back button: the page's own back handling, else a pop of the innermost
        /// navigation in view; with nothing to pop the app closes.
        /// </summary>
        void Back()
        {
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
            {
                if (!main.Navigation.ModalStack.Last().SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return;
            }
            if (main.SendBackButtonPressed())
                return;
            var navigation = _inView.OfType<NavigationPage>().LastOrDefault(n => n.Navigation.NavigationStack.Count > 1);
            if (navigation != null)
                navigation.PopAsync();
            else
                _phone.Close();
        }

        #endregion
    }
}
