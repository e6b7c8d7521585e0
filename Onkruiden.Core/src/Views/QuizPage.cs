/*
 * Shows the quiz start screen with the number of rounds played, the highest score, the average
 * score and a start button. The button pushes PlayQuizPageUwp on Windows and Windows Mobile and
 * PlayQuizPage elsewhere. The constructor builds the content and adds the page to the main menu.
 * After a round's score is saved, PlayQuizPage.EndGame calls SetContent again so these stats are
 * current.
 */
using Onkruiden.Core.Common;
using Onkruiden.Core.Common.Controls;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Queries;
using Quanonor.Mobile.Common.Controls;
using Quanonor.Mobile.UI.Pages;
using Xamarin.Forms;

namespace Onkruiden.Core.Views
{
    public class QuizPage : BaseContentPage
    {
        #region Constructors

        public QuizPage(QMainPage mainpage) : base(mainpage, TextResources.LblMenuQuiz)
        {
            // The cast below requires the passed main page to be a MainPage.
            SetContent();
            ((MainPage) MainPage).AddMenuOption(this);
        }

        #endregion Constructors

        #region Lifecycle
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "allowLandScapePortrait");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Asks subscribers of this message to hold the orientation while the quiz screen is
            // shown, and OnDisappearing lifts the hold.
            MessagingCenter.Send(this, "preventLandScape");
        }
        #endregion Lifecycle

        #region Methods
        /// <summary>
        /// Declared with new, so it hides the base SetContent instead of overriding it;
        /// PlayQuizPage reaches it through its QuizPage reference. Each call rebuilds the whole
        /// layout and queries the scores again.
        /// </summary>
        public new void SetContent()
        {
            var startQuizKnop = new QButton(TextResources.BtnStartQuiz);
            startQuizKnop.Clicked += (sender, args) =>
            {
                if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
                {
                    Navigation.PushAsync(new PlayQuizPageUwp(this));
                }
                else
                {
                    Navigation.PushAsync(new PlayQuizPage(this));
                }
            };

            var padding = new Thickness(0);

            if (this.IsInPlatform(DeviceFamily.WindowsMobile, DeviceFamily.Windows))
            {
                // Windows families get a 20-unit margin around the stack; other platforms get
                // none.
                padding = new Thickness(20);
            }

            var mainStack = new StackLayout
            {
                Padding = padding,
                Spacing = 8,
                Children =
                {
                    new QLabel(TextResources.LblQuizInfo),
                    new CustomHeader(string.Format(TextResources.LblAmountPlayed, ScoreQueryHelper.AmountPlayed()), true),
                    new CustomHeader(TextResources.LblHighscore),
                    new QLabel(ScoreQueryHelper.GetHoogsteScore().ToString()),
                    new CustomHeader(TextResources.LblGemiddeldeScore),
                    new QLabel(ScoreQueryHelper.GetGemiddeldeScore().ToString()),
                    new StackLayout
                    {
                        Padding = new Thickness(32),
                        Children =
                        {
                            startQuizKnop
                        }
                    }
                }
            };

            Content = mainStack;
        }
        #endregion Methods
    }
}
