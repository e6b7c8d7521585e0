/*
 * Runs one round of a picture quiz: a carousel shows one image per question, four buttons offer
 * names, and an arrow button moves on. The constructor creates the buttons, then the layout (which
 * also loads the question list into _onkruiden), then the toolbar, and then shows the first
 * question. An answer tap locks the answer buttons, colours the result and arms the arrow. The
 * arrow tap adds 10 for a right answer, advances _vraagNummer, and either shows the next question
 * or, after the last one, saves the score and shows a result dialog. The flags
 * _answerbuttonsDisabled, _nextButtonEnabled, _goToNext and _playing keep repeated taps from being
 * counted twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Common.Viewcells;
using Onkruiden.Core.Model.Onkruiden;
using Onkruiden.Core.Queries;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class PlayQuizPage : BaseListPage
    {
        #region Instance variables
        /// <summary>
        /// Set by an answer tap or an arrow tap and cleared by StartNextQuestion; while it is set,
        /// answer taps are ignored.
        /// </summary>
        bool _answerbuttonsDisabled;
        readonly QuizPage _quizPage;
        /// <summary>
        /// The questions for this round, filled by GetQuestionImages during SetContent.
        /// _vraagNummer indexes this list, and the carousel items follow the same order.
        /// </summary>
        List<Onkruid> _onkruiden;
        Onkruid _currentOnkruid;
        QButton _button1, _button2, _button3, _button4;
        QImageButton _volgendeButton;
        QIcon _thumb;
        CarouselView _carousel;
        BoxView _overlay;
        /// <summary>
        /// _playing turns false when EndGame is started, so EndGame runs only once per round.
        /// </summary>
        bool _nextButtonEnabled, _playing = true;
        /// <summary>
        /// _score grows by 10 per right answer; _vraagNummer is the zero-based index of the current
        /// question.
        /// </summary>
        int _score, _vraagNummer;
        /// <summary>
        /// _goToNext is set by an answer tap and tells the next arrow tap to score and advance;
        /// _answeredRight keeps the answer's result until that tap.
        /// </summary>
        bool _goToNext, _answeredRight, _contentSet;
        #endregion Instance variables

        #region Lifecycle
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Lifts the orientation restriction that OnAppearing requested from subscribers of
            // these messages.
            MessagingCenter.Send(this, "allowLandScapePortrait");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "preventLandScape");
        }
        #endregion Lifecycle

        #region Constructors
        public PlayQuizPage(QuizPage quizpage) : base(quizpage.MainPage, TextResources.LblMenuQuiz)
        {
            try
            {
                _quizPage = quizpage;
                // WireButtons must run first because SetContent puts _button1 to _button4 into its
                // stack. SetContent must come before StartNextQuestion, which uses the _onkruiden,
                // _carousel, _overlay and _thumb that SetContent creates.
                WireButtons();
                SetContent();
                SetToolbarIcon();
                StartNextQuestion();
                _contentSet = true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        #endregion Constructors

        #region Methods
        void _volgendeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The arrow does nothing until an answer is given: StartNextQuestion clears this
                // flag and only ButtonOnClicked sets it.
                if (!_nextButtonEnabled)
                {
                    return;
                }
                // An arrow tap that moves on also blocks the answer buttons. StartNextQuestion
                // enables them again when it runs.
                DisableButtons();

                if (_goToNext)
                {
                    // The score is added on the arrow tap, not the answer tap. With 6 right
                    // answers out of 10, the last arrow tap adds the sixth 10, so EndGame saves
                    // 60.
                    if (_answeredRight)
                    {
                        _score += 10;
                        _answeredRight = false;
                    }

                    // On the last index (9 for a 10-question round) the index is not advanced. A
                    // second arrow tap afterwards finds both _goToNext and _playing false, so it
                    // does nothing.
                    if (_vraagNummer == _onkruiden.Count - 1)
                    {
                        if (_playing)
                        {
                            _playing = false;
                            EndGame();
                        }
                    }
                    else
                    {
                        _vraagNummer += 1;
                    }

                    _goToNext = false;
                }

                _thumb.FadeTo(0, 300);

                // Once EndGame has started, _playing is false, so the finished question stays on
                // screen behind the result dialog.
                if (_playing && _vraagNummer != _onkruiden.Count)
                {
                    StartNextQuestion();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void ButtonOnClicked(object sender, EventArgs eventArgs)
        {
            try
            {
                if (_answerbuttonsDisabled)
                {
                    return;
                }

                var button = (Button) sender;
                DisableButtons();
                // Compares the shown text with the correct Naam; SetButton used the same test to
                // set each button's Tag.
                _answeredRight = button.Text.Equals(_currentOnkruid.Naam);
                button.BackgroundColor = _answeredRight ? Color.Green : Color.Red;
                button.TextColor = Color.White;
                _thumb.Source = _answeredRight ? "thumbsup.png" : "thumbsdown.png";

                // On a wrong answer the tapped button stays red, and CheckAnswerButton turns the
                // button tagged as correct green.
                if (!_answeredRight)
                {
                    CheckAnswerButton(_button1);
                    CheckAnswerButton(_button2);
                    CheckAnswerButton(_button3);
                    CheckAnswerButton(_button4);
                }

                _volgendeButton.FadeTo(1, 300);
                _nextButtonEnabled = true;
                _thumb.FadeTo(1, 300);
                _overlay.FadeTo(1, 100);
                PlaySound(_answeredRight);
                // Makes the next arrow tap score and advance instead of only re-running the
                // current question.
                _goToNext = true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public override void SetContent()
        {
            RelativeLayout mainrellayout = new RelativeLayout();

            // InputTransparent stops the user from swiping, so the carousel moves only when
            // Position is set from _vraagNummer. Building ItemsSource also fills _onkruiden.
            _carousel = new CarouselView
            {
                InputTransparent = true,
                ItemTemplate = new DataTemplate(() =>
                {
                    var img = new Image();
                    img.SetBinding(Image.SourceProperty, "Thumbnail");
                    return img;
                }),
                ItemsSource = GetQuestionImages()
            };

            // The image area is full parent width and as tall as the screen is wide. The overlay
            // below covers the same rectangle.
            mainrellayout.Children.Add(_carousel,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.Constant(QApp.ScreenDimensions.Width)
            );

            _overlay = new BoxView
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 100),
                Opacity = 0,
            };

            mainrellayout.Children.Add(_overlay,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.Constant(QApp.ScreenDimensions.Width)
            );

            _thumb = new QIcon("thumbsup.png")
            {
                Aspect = Aspect.AspectFit
            };

            // The thumb sits 32 from the left edge, with its top 32 above the vertical middle of
            // the image area.
            mainrellayout.Children.Add(_thumb,
                Constraint.Constant(32),
                Constraint.Constant(QApp.ScreenDimensions.Width / 2 - 32),
                null,
                null
            );

            _volgendeButton = new QImageButton { ImageUrl = "arrowRight.png", WidthRequest = 32, Aspect = Aspect.AspectFit };
            _volgendeButton.Clicked += _volgendeButton_Clicked;

            // The arrow sits 64 from the right edge, at the same height as the thumb.
            mainrellayout.Children.Add(_volgendeButton,
                Constraint.RelativeToParent(p => p.Width - 32 - 32),
                Constraint.Constant(QApp.ScreenDimensions.Width / 2 - 32),
                null,
                null
            );

            var buttonStack = new StackLayout
            {
                Children =
                {
                    _button1,
                    _button2,
                    _button3,
                    _button4
                }
            };

            // The answer buttons fill the space under the image area, from y equal to the screen
            // width down to the parent's bottom.
            mainrellayout.Children.Add(buttonStack,
                Constraint.Constant(0),
                Constraint.Constant(QApp.ScreenDimensions.Width),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height - QApp.ScreenDimensions.Width)
            );

            _carousel.Position = _vraagNummer;

            Content = new ScrollView {Content = mainrellayout};
        }

        public void DisableButtons()
        {
            _answerbuttonsDisabled = true;
        }

        public void EnableButtons()
        {
            _answerbuttonsDisabled = false;
        }

        public void StartNextQuestion()
        {
            try
            {
                _overlay.FadeTo(0.01, 100);
                _thumb.FadeTo(0, 300);

                if (_playing)
                {
                    // Shows progress in the title; for example, index 0 of 10 questions gives
                    // "1/10".
                    Title = $"{_vraagNummer + 1}/{_onkruiden.Count}";
                    _carousel.Position = _vraagNummer;
                    _currentOnkruid = _onkruiden[_vraagNummer];
                    SetButtons();

                    // Unlocks the answers only after SetButtons has put the new question's names
                    // on the buttons.
                    EnableButtons();

                    // Hides the arrow and makes it inert until the next answer.
                    _volgendeButton.FadeTo(0, 300);
                    _nextButtonEnabled = false;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        async void EndGame()
        {
            try
            {
                // The score is saved first so the average and the count read afterwards include
                // this round. QuizPage then rebuilds its content so its stats match.
                await ScoreQueryHelper.InsertScore(_score);
                var gemiddeldeScore = Math.Round((double) ScoreQueryHelper.GetGemiddeldeScore());
                var amountPlayed = ScoreQueryHelper.AmountPlayed();
                _quizPage.SetContent();

                // Only a score above 50 picks the congratulation label: 60 (6 right) qualifies,
                // and 50 (5 right) does not.
                var resultaat = String.Format(TextResources.MsgResultaat, _score > 50 ? TextResources.LblGefeliciteerd : TextResources.LblHelaas, _score, gemiddeldeScore, amountPlayed);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    var answer = await DisplayAlert(TextResources.LblResultaat, resultaat, TextResources.BtnOpnieuw, TextResources.BtnOk);

                    // BtnOpnieuw is the accept button, so choosing it makes answer true and puts a
                    // new PlayQuizPage under this one; the pop then lands on a fresh round.
                    // Otherwise the pop returns to the page below, the QuizPage that pushed this
                    // round.
                    if (answer)
                    {
                        Navigation.InsertPageBefore(new PlayQuizPage(_quizPage), this);
                    }

                    await Navigation.PopAsync();
                });
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Combines the correct Naam with the item's MogelijkeAntwoorden, shuffles them and shows
        /// the first four. It relies on LijstMetMogelijkeAntwoorden having given each item at least
        /// three alternatives.
        /// </summary>
        void SetButtons()
        {
            var menselijkeMogelijkeAntwoorden = new List<string> {_currentOnkruid.Naam};

            // voeg de mogelijke antwoorden toe aan de lijst met antwoorden
            menselijkeMogelijkeAntwoorden.AddRange(_currentOnkruid.MogelijkeAntwoorden);

            // shuffle de menselijke mogelijke antwoorden
            menselijkeMogelijkeAntwoorden = menselijkeMogelijkeAntwoorden.Shuffle();

            // zet de antwoorden op de knoppen
            SetButton(_button1, menselijkeMogelijkeAntwoorden.ElementAt(0));
            SetButton(_button2, menselijkeMogelijkeAntwoorden.ElementAt(1));
            SetButton(_button3, menselijkeMogelijkeAntwoorden.ElementAt(2));
            SetButton(_button4, menselijkeMogelijkeAntwoorden.ElementAt(3));
        }
        
        void SetButton(QButton button, string text)
        {
            try
            {
                button.Text = text;
                // The tag marks the button that carries the correct name so that CheckAnswerButton
                // can find it after a wrong answer.
                button.Tag = button.Text.Equals(_currentOnkruid.Naam) ? "juistAntwoord" : "foutAntwoord";
                // Resets the green or red colour left over from the previous question.
                button.BackgroundColor = Constants.OrangeColor;
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void PlaySound(bool answeredRight = false)
        {
            try
            {
                // Plays only when sound is enabled in the preferences; the platform ISoundPlayer
                // is looked up on each call.
                if (App.Voorkeur.SoundEnabled)
                {
                    DependencyService.Get<ISoundPlayer>().PlaySound(answeredRight);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        
        static bool CheckAnswerButton(QButton button)
        {
            // Only the button tagged as correct is coloured green.
            if (button.Tag.ToString() != "juistAntwoord")
            {
                return false;
            }

            button.BackgroundColor = Color.Green;
            button.TextColor = Color.White;

            return true;
        }

        /// <summary>
        /// Shuffles the list, then for each item draws random entries from that same list and adds
        /// their names to the item's MogelijkeAntwoorden until it holds three. The item's own name
        /// and names already present are skipped. The passed items are changed in place and
        /// returned in shuffled order.
        /// </summary>
        public List<Onkruid> LijstMetMogelijkeAntwoorden(List<Onkruid> onkruiden)
        {
            var list = new List<Onkruid>();
            onkruiden = onkruiden.Shuffle();

            foreach (var onkruid in onkruiden)
            {
                while (onkruid.MogelijkeAntwoorden.Count < 3)
                {
                    var random = onkruiden.ElementAt(new Random().Next(0, onkruiden.Count));

                    var name = random.Naam;

                    if (name.Equals(onkruid.Naam))
                    {
                        continue;
                    }

                    if (!onkruid.MogelijkeAntwoorden.Contains(name))
                    {
                        onkruid.MogelijkeAntwoorden.Add(name);
                    }
                }
                list.Add(onkruid);
            }
            return list;
        }

        void SetToolbarIcon()
        {
            // Clearing first leaves a single sound item after each call. The command flips and
            // saves the preference, then calls this method again so the icon shows the new state.
            ToolbarItems.Clear();

            var icon = App.Voorkeur.SoundEnabled ? "sound_enabled.png" : "sound_disabled.png";
            ToolbarItems.Add(new ToolbarItem
            {
                Text = TextResources.LblSound,
                Icon = icon,
                Command = new Command(() =>
                {
                    App.Voorkeur.SoundEnabled = !App.Voorkeur.SoundEnabled;
                    App.Voorkeur.Update();
                    SetToolbarIcon();
                })
            });
        }

        void WireButtons()
        {
            // All four buttons share ButtonOnClicked, which tells them apart by the sender.
            _button1 = WireButton();
            _button2 = WireButton();
            _button3 = WireButton();
            _button4 = WireButton();
        }

        QButton WireButton()
        {
            var button = new QButton();
            button.Clicked += ButtonOnClicked;
            return button;
        }

        IEnumerable<AfbeeldingListItem> GetQuestionImages()
        {
            // The first 10 items of the shuffled, topped-up list become this round's questions.
            // They are kept in _onkruiden so that the carousel items and the question index line
            // up.
            _onkruiden = LijstMetMogelijkeAntwoorden(OnkruidQueryHelper.GetAll()).Take(10).ToList();

            // The image index is drawn inside the stream factory, so a random entry from the
            // item's Afbeeldingen is chosen each time the stream is opened.
            return _onkruiden.Select(onkruid => new AfbeeldingListItem {Thumbnail = ImageSource.FromStream(() => new MemoryStream(onkruid.Afbeeldingen[new Random().Next(0, onkruid.Afbeeldingen.Count)].AfbeeldingLarge))});
        }
        #endregion Methods
    }
}
