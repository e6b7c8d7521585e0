/*
 * Runs a ten-question multiple-choice quiz in which the player names the weed shown in an image.
 * On construction, a background task loads every weed record, gives each one three wrong answers
 * and keeps ten of them. The main thread then creates the four answer buttons, builds the layout
 * around them and opens the first question. An answer click locks the buttons, colours the result,
 * plays a sound and shows the next arrow. The next click adds to the score and then either moves
 * _vraagNummer on or ends the game after the last question. _vraagNummer indexes both _onkruiden
 * and the carousel position, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Common.Viewcells;
using Onkruiden.Core.Model.Onkruiden;
using Onkruiden.Core.Queries;
using Quanonor.Mobile;
using Quanonor.Mobile.Common.Controls;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class PlayQuizPageUwp : BaseListPage
    {
        /// <summary>
        /// When true, ButtonOnClicked ignores clicks, so only the first click on a question counts.
        /// The next arrow's handler sets it and StartNextQuestion clears it.
        /// </summary>
        private bool _answerbuttonsDisabled;
        private readonly QuizPage _quizPage;
        /// <summary>
        /// Holds the quiz questions in play order once GetQuestionImages has finished. It is null
        /// until then.
        /// </summary>
        private List<Onkruid> _onkruiden;
        /// <summary>
        /// The weed being asked about now. Its Naam is the correct answer that button texts are
        /// compared against.
        /// </summary>
        private Onkruid _currentOnkruid;

        private QButton _button1;

        private QButton _button2;

        private QButton _button3;

        private QButton _button4;

        private QImageButton _volgendeButton;

        private QIcon _thumb;

        private CarouselView _carousel;

        private BoxView _overlay;

        /// <summary>
        /// Ignores clicks on the next arrow while it is faded out, which is from the start of a
        /// question until an answer has been given.
        /// </summary>
        private bool _nextButtonEnabled;

        /// <summary>
        /// Grows by 10 for each right answer, so ten questions give a range of 0 to 100.
        /// </summary>
        private int _score;

        /// <summary>
        /// Zero-based index of the current question. The title shows it plus one.
        /// </summary>
        private int _vraagNummer;

        /// <summary>
        /// Set once a question has been answered, so the next click scores it and moves on.
        /// </summary>
        private bool _goToNext;

        private bool _answeredRight;

        /// <summary>
        /// Becomes false once EndGame has been triggered. After that, further next clicks neither
        /// end the game again nor start another question.
        /// </summary>
        private bool _playing = true;
        
        public PlayQuizPageUwp(QuizPage quizpage) : base(quizpage.MainPage, TextResources.LblMenuQuiz)
        {
            try
            {
                _quizPage = quizpage;

                // The try/catch here covers only starting the task. The loading and UI setup run
                // later, when the task executes.
                Task.Run(async () =>
                {
                    var images = await GetQuestionImages();

                    // Order matters here. WireButtons must create the buttons before
                    // SetGameContent stacks them, and StartNextQuestion needs _overlay, _thumb and
                    // _carousel from SetGameContent.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        WireButtons();
                        SetGameContent(images);
                        SetToolbarIcon();
                        StartNextQuestion();
                    });
                });

            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void _volgendeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if(!_nextButtonEnabled)
                    return;
                DisableButtons();
                if (_goToNext)
                {
                    if (_answeredRight)
                    {
                        // A correct answer is only scored when the player moves on, not at the
                        // moment it is clicked.
                        _score += 10; 
                        _answeredRight = false;
                    }
                    
                    // With 10 questions, answering question index 9 ends the game instead of
                    // advancing. _vraagNummer therefore never reaches Count, and the check below
                    // only guards that bound.
                    if (_vraagNummer == _onkruiden.Count-1)
                    {
                        if (_playing)
                        {
                            _playing = false;
                            EndGame();
                        }
                    }
                    else
                    {
                        _vraagNummer++;
                    }
                    _goToNext = false;
                }
                
                _thumb.FadeTo(0, 300);
                // Once EndGame has cleared _playing, no new question is set up, and the page stays
                // as it is until the result dialog navigates away.
                if(_playing && _vraagNummer != _onkruiden.Count)
                    StartNextQuestion();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void ButtonOnClicked(object sender, EventArgs eventArgs)
        {
            try
            {
                if (_answerbuttonsDisabled)
                    return;
                // Only the four answer buttons are wired to this handler, so the sender is always
                // one of them.
                var button = (Button) sender;

                DisableButtons();
                // Right or wrong is decided by comparing the button text with the current weed's
                // name, not by the button's Tag.
                _answeredRight = button.Text.Equals(_currentOnkruid.Naam);

                button.BackgroundColor = _answeredRight ? Color.Green : Color.Red;
                button.TextColor = Color.White;

                _thumb.Source = _answeredRight ? "thumbsup.png" : "thumbsdown.png";
                // After a wrong answer, each button is checked and the one tagged as correct is
                // also turned green, so the player sees the right name.
                if (!_answeredRight)
                {
                    CheckAnswerButton(_button1);
                    CheckAnswerButton(_button2);
                    CheckAnswerButton(_button3);
                    CheckAnswerButton(_button4);
                }

                // Showing the arrow and setting _nextButtonEnabled together lets the player
                // continue.
                _volgendeButton.FadeTo(1, 300);
                _nextButtonEnabled = true;

                _thumb.FadeTo(1, 300);
                _overlay.FadeTo(1, 100);

                PlaySound(_answeredRight);
                _goToNext = true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void SetGameContent(IEnumerable<AfbeeldingListItem> images)
        {
            var layout = new RelativeLayout();

            // InputTransparent stops the user from swiping the carousel. Its position changes only
            // through _vraagNummer in StartNextQuestion.
            _carousel = new CarouselView
            {
                InputTransparent = true,
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new Image {HorizontalOptions = LayoutOptions.CenterAndExpand};
                    image.SetBinding(Image.SourceProperty, "Thumbnail");
                    var stackLayout = new StackLayout
                    {
                        BackgroundColor = Color.Black,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = QApp.ScreenDimensions.Width
                    };
                    stackLayout.Children.Add(image);

                    return stackLayout;
                }),
                ItemsSource = images
            };
            
            // On Windows Mobile, the image area's height follows the parent width minus 72.
            // Elsewhere it is half the screen height. The overlay uses the same rectangle so it
            // covers the image exactly.
            if (this.IsWindowsMobilePlatform())
            {
                layout.Children.Add(_carousel,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.RelativeToParent(p => p.Width - 72));
            }
            else
            {
                layout.Children.Add(_carousel,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.Constant(QApp.ScreenDimensions.Height/2));
            }

            // With integer arguments, the alpha 100 out of 255 gives a translucent black layer.
            // Opacity 0 keeps it hidden until an answer is given.
            _overlay = new BoxView {BackgroundColor = Color.FromRgba(0, 0, 0, 100), Opacity = 0};
            if (this.IsWindowsMobilePlatform())
            {
                layout.Children.Add(_overlay,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.RelativeToParent(p => p.Width - 72));
            }
            else
            {
                layout.Children.Add(_overlay,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.Constant(QApp.ScreenDimensions.Height/2));
            }

            // Both the thumb icon and the next arrow sit a quarter of the screen height down, with
            // a different offset on Windows Mobile.
            _thumb = new QIcon("thumbsup.png") {Aspect = Aspect.AspectFit};
            if (this.IsWindowsMobilePlatform())
            {
                layout.Children.Add(_thumb,
                    Constraint.Constant(32),
                    Constraint.Constant((QApp.ScreenDimensions.Height / 4) - 128));
            }
            else
            {
                layout.Children.Add(_thumb,
                    Constraint.Constant(32),
                    Constraint.Constant((QApp.ScreenDimensions.Height/4) - 32));
            }

            _volgendeButton = new QImageButton {ImageUrl = "arrowRight.png", WidthRequest = 32, Aspect = Aspect.AspectFit};
            _volgendeButton.Clicked += _volgendeButton_Clicked;
            if (this.IsWindowsMobilePlatform())
            {
                layout.Children.Add(_volgendeButton,
                    Constraint.RelativeToParent(p => p.Width - 64),
                    Constraint.Constant((QApp.ScreenDimensions.Height/4) - 128));
            }
            else
            {
                layout.Children.Add(_volgendeButton,
                    Constraint.RelativeToParent(p => p.Width - 64),
                    Constraint.Constant((QApp.ScreenDimensions.Height/4) - 32));
            }

            var buttonStack = new StackLayout();
            buttonStack.Children.Add(_button1);
            buttonStack.Children.Add(_button2);
            buttonStack.Children.Add(_button3);
            buttonStack.Children.Add(_button4);
            buttonStack.Spacing = 1;

            // The answer buttons start where the image area ends: at width minus 72 on Windows
            // Mobile, or half the screen height elsewhere.
            if (this.IsWindowsMobilePlatform())
            {
                layout.Children.Add(buttonStack,
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(p => p.Width - 72),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.RelativeToParent(p => (p.Height / 2) - 128));
            }
            else
            {
                layout.Children.Add(buttonStack,
                    Constraint.Constant(0),
                    Constraint.Constant(QApp.ScreenDimensions.Height/2),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.RelativeToParent(p => (p.Height / 2) - 64));
            }

            // _vraagNummer is still 0 here, because this runs before the first question starts.
            _carousel.Position = _vraagNummer;
            Content = new ScrollView
            {
                Content = layout
            };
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
                // The overlay fades down to 0.01 rather than to zero.
                _overlay.FadeTo(0.01, 100);
                _thumb.FadeTo(0, 300);
                if (_playing)
                {
                    // For example, the third of ten questions shows the title 3/10.
                    Title = $"{_vraagNummer + 1}/{_onkruiden.Count}";

                    _carousel.Position = _vraagNummer;
                    _currentOnkruid = _onkruiden[_vraagNummer];
                    SetButtons();
                    EnableButtons();
                    _volgendeButton.FadeTo(0, 300);
                    _nextButtonEnabled = false;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private async void EndGame()
        {
            try
            {
                // The score is stored before the average and the play count are read, so both
                // already include this game.
                await ScoreQueryHelper.InsertScore(_score);
                var gemiddeldeScore = Math.Round((double)ScoreQueryHelper.GetGemiddeldeScore());
                var amountPlayed = ScoreQueryHelper.AmountPlayed();
                _quizPage.SetContent();
                // A score above 50, meaning at least six right answers, picks the congratulations
                // label. Anything lower picks the other label.
                var resultaat = string.Format(TextResources.MsgResultaat, _score > 50 ? TextResources.LblGefeliciteerd : TextResources.LblHelaas, _score, gemiddeldeScore, amountPlayed);
               


                Device.BeginInvokeOnMainThread(async () =>
                {
                    // DisplayAlert returns true for the first button (BtnOpnieuw), which means the
                    // player wants to play again.
                    var answer = await DisplayAlert(TextResources.LblResultaat, resultaat, TextResources.BtnOpnieuw, TextResources.BtnOk);
                    if (answer)
                    {
                        // A new quiz page is inserted under this one, so the pop below reveals a
                        // fresh game instead of the previous page.
                        Navigation.InsertPageBefore(new PlayQuizPage(_quizPage), this);
                    }
                    await Navigation.PopAsync(true);
                });
                
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            
        }

        private void SetButtons()
        {
            // The correct name plus the three wrong ones gives the four options. After shuffling,
            // for example, the correct name may land on any of the four buttons.
            var options = new List<string> { _currentOnkruid.Naam };
            options.AddRange(_currentOnkruid.MogelijkeAntwoorden);
            options = options.Shuffle();
            SetButton(_button1, options.ElementAt(0));
            SetButton(_button2, options.ElementAt(1));
            SetButton(_button3, options.ElementAt(2));
            SetButton(_button4, options.ElementAt(3));
        }

        private void SetButton(QButton button, string text)
        {
            try
            {
                button.Text = text;
                // The Tag marks the correct button, so CheckAnswerButton can find it after a wrong
                // answer.
                button.Tag = button.Text.Equals(_currentOnkruid.Naam) ? "juistAntwoord" : "foutAntwoord";

                // Resetting the colour and enabling the button clears the green or red left over
                // from the previous question.
                button.BackgroundColor = Constants.OrangeColor;
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void PlaySound(bool answeredRight = false)
        {
            try
            {
                // The preference is read on every answer, so toggling sound in the toolbar takes
                // effect at once.
                if(App.Voorkeur.SoundEnabled)
                    DependencyService.Get<ISoundPlayer>().PlaySound(answeredRight);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Only the button tagged as correct is recoloured. The return value reports whether this
        /// button was that one.
        /// </summary>
        private static bool CheckAnswerButton(QButton button)
        {
            if (button.Tag.ToString() != "juistAntwoord")
                return false;

            button.BackgroundColor = Color.Green;
            button.TextColor = Color.White;
            return true;
        }

        public List<Onkruid> LijstMetMogelijkeAntwoorden(List<Onkruid> onkruiden)
        {

            List<Onkruid> eindresultaat = new List<Onkruid>();
            // The questions are shuffled here, so each game uses a different set and order.
            onkruiden = onkruiden.Shuffle();
            foreach (
                var onkruid in onkruiden)
            {
                // The loop keeps drawing random names from the list until there are three distinct
                // wrong answers. A name equal to the weed itself, or one already chosen, is
                // skipped.
                while (onkruid.MogelijkeAntwoorden.Count < 3)
                {
                    // A new Random is created on every draw.
                    var randomAntwoord = onkruiden.ElementAt(new Random().Next(0, onkruiden.Count)).Naam;
                    if (!randomAntwoord.Equals(onkruid.Naam) && !onkruid.MogelijkeAntwoorden.Contains(randomAntwoord))
                    {
                        onkruid.MogelijkeAntwoorden.Add(randomAntwoord);
                    }
                }

                // Every weed receives wrong answers, although the caller keeps only the first ten.
                eindresultaat.Add(onkruid);
            }
            return eindresultaat;
        }

        private void SetToolbarIcon()
        {
            // The toolbar is cleared and rebuilt on every toggle, so the icon always matches the
            // current sound setting.
            ToolbarItems.Clear();
            var icon = App.Voorkeur.SoundEnabled ? "sound_enabled.png" : "sound_disabled.png";
            ToolbarItems.Add(new ToolbarItem
            {
                Text = TextResources.LblSound,
                Icon = icon,
                Command = new Command(() =>
                {
                    // The flipped setting is persisted through Update before the icon is redrawn.
                    App.Voorkeur.SoundEnabled = !App.Voorkeur.SoundEnabled;
                    App.Voorkeur.Update();
                    SetToolbarIcon();
                })
            });
        }

        private void WireButtons()
        {
            _button1 = WireButton();
            _button2 = WireButton();
            _button3 = WireButton();
            _button4 = WireButton();
        }

        private QButton WireButton()
        {
            // Every answer button shares one click handler and expands vertically to fill its
            // share of the stack.
            var button = new QButton();
            button.Clicked += ButtonOnClicked;
            button.VerticalOptions = LayoutOptions.FillAndExpand;

            return button;
        }

        private async Task<IEnumerable<AfbeeldingListItem>> GetQuestionImages()
        {
            _onkruiden = await OnkruidQueryHelper.GetAllAsync();
            // Wrong answers are filled in for all weeds first, and then only the first ten
            // shuffled ones are kept as this game's questions.
            _onkruiden = LijstMetMogelijkeAntwoorden(_onkruiden).Take(10).ToList();
            
            return _onkruiden.Select(onkruid => new AfbeeldingListItem
            {
                Thumbnail =
                    ImageSource.FromStream(() => new MemoryStream(onkruid.Afbeeldingen[new Random().Next(0, onkruid.Afbeeldingen.Count)].AfbeeldingLarge))
            });
        }
    }
}
