/*
 * Runs the built start program through AppSession and checks whole user journeys against the
 * screen text it prints. Each Run returns the first screen at index 0 and the screen after the
 * n-th command at index n, so every index below counts commands. Tests that call Run twice on one
 * AppSession reuse its home folder. The second run therefore sees the preferences, favourites,
 * filters and quiz statistics the first one stored, as a restarted app would.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Onkruiden.Core.Model.Data;
using SQLite;
using Xunit;

namespace Onkruiden.Tests
{
    public class AppJobTests
    {
        [Theory]
        [InlineData("Android")]
        [InlineData("UWP")]
        public void StartShowsTheMenuAndInformatie(string platform)
        {
            var session = new AppSession();
            var screens = session.Run(platform, "tap open menu");

            Assert.Contains("# Informatie", screens[0]);
            Assert.Contains("image: logo_grey.png", screens[0]);
            Assert.Contains("label: Onkruiden herkennen", screens[0]);
            Assert.Contains("label: v1.0.0.0", screens[0]);
            // The open menu must list five entries that carry a tab_icon_ image.
            Assert.Equal(5, Regex.Matches(screens[1], "row: .*tab_icon_").Count);
            // The first run must leave one Voorkeur row with Breedbladig set in the user database
            // and a non-empty ralletec content file; Single fails on zero rows as it does on
            // several.
            using (var user = new SQLiteConnection(Path.Combine(session.Documents, "base_user_db")))
                Assert.True(user.Table<Voorkeur>().Single().Breedbladig);
            Assert.True(new FileInfo(Path.Combine(session.Documents, "ralletec")).Length > 0);
        }

        [Theory]
        [InlineData("Android", "Onkruiden", "# Selectie")]
        [InlineData("Android", "Foto's", "# Foto's")]
        [InlineData("UWP", "Favorieten", "# Favorieten")]
        [InlineData("UWP", "Quiz", "# Quiz")]
        public void MenuMarksTheEntryAndShowsItsPage(string platform, string entry, string title)
        {
            // screens[2] follows the tap on the entry and screens[3] the reopened menu, where the
            // chosen entry's row carries #EC922D and a _selected icon while Informatie keeps its
            // plain icon.
            var screens = new AppSession().Run(platform, "tap open menu", "tap " + entry, "tap open menu");

            Assert.Contains(title, screens[2]);
            Assert.Matches("row: #EC922D \\| tab_icon_\\w+_selected.png \\| " + entry, screens[3]);
            Assert.Matches("row: tab_icon_info.png \\| Informatie", screens[3]);
        }

        [Fact]
        public void OnkruidenListGroupsByLetterAndScrollsToAGroup()
        {
            var screens = new AppSession().Run("Android", "tap open menu", "tap Onkruiden", "tap row: K");

            var groups = Regex.Matches(screens[2], "group: (\\w)").Select(m => m.Groups[1].Value).ToList();
            // Groups come in alphabetical order and skip letters with no weed; K holds Klaproos,
            // Kleefkruid and Kweek, in that order.
            Assert.Equal(new[] { "A", "D", "E", "H", "K", "M", "P", "S", "V", "W", "Z" }, groups);
            Assert.Matches("group: K\\n.*row: picture of \\d+ bytes \\| Klaproos\\n.*Kleefkruid\\n.*Kweek", screens[2]);
            Assert.Contains("row: (scrolled to) picture of 132 bytes | Klaproos", screens[3]);
            Assert.DoesNotContain("label: Selectie", screens[2]);
        }

        /// <summary>
        /// Each case taps a numbered element of the Zoeken page, and the banner names what remains:
        /// 9 broad-leaved weeds with 18 photos, 5 grasses with 10 (together the default 14 with
        /// 28), or one Volwassen photo for each of the 14.
        /// </summary>
        [Theory]
        [InlineData("tap 10", "Selectie: Breedbladig, alle groeistadia (9 onkruiden, 18 foto's)", "Akkerdistel", "Duist")]
        [InlineData("tap 7", "Selectie: Grassen, alle groeistadia (5 onkruiden, 10 foto's)", "Duist", "Akkerdistel")]
        [InlineData("tap 14", "Selectie: alle onkruiden, Volwassen (14 onkruiden, 14 foto's)", "Akkerdistel", "nothing")]
        public void FilterNarrowsTheListAndIsStored(string change, string banner, string kept, string dropped)
        {
            var session = new AppSession();
            // screens[4] is the Zoeken page after the change and screens[5] the list after going
            // up; both must carry the same banner.
            var screens = session.Run("Android", "tap open menu", "tap Onkruiden", "tap Zoeken", change, "tap up");

            Assert.Contains("label: " + banner, screens[4]);
            Assert.Contains("label: " + banner, screens[5]);
            Assert.Contains(kept, screens[5]);
            Assert.DoesNotContain(dropped, screens[5]);

            // A second run on the same folder must open with the stored banner. Herstellen then
            // shows an unchecked box and the full 14 weeds with 28 photos, and the list gets Duist
            // back and loses the banner.
            var again = session.Run("Android", "tap open menu", "tap Onkruiden", "tap Zoeken", "tap Herstellen", "tap up");
            Assert.Contains("label: " + banner, again[2]);
            Assert.Contains("image: unchecked.png", again[3]);
            Assert.Contains("(14 onkruiden, 28 foto's)", again[4]);
            Assert.Contains("Duist", again[5]);
            Assert.DoesNotContain("label: Selectie", again[5]);
        }

        [Fact]
        public void FilterWithBothGroupsOffAndANameSearch()
        {
            // Tapping 7 and 10 leaves no weeds at all. After Herstellen, the search kl keeps 2
            // weeds with 4 photos, and going up opens the carousel on Klaproos. Reopening Zoeken
            // with 10 and the search k gives 2 broad-leaved weeds.
            var screens = new AppSession().Run("Android", "tap open menu", "tap Foto's", "tap Zoeken", "tap 7", "tap 10", "tap Herstellen", "type search kl", "tap up", "tap Zoeken", "tap 10", "type search k");

            Assert.Contains("label: Selectie: geen onkruiden, alle groeistadia (0 onkruiden, 0 foto's)", screens[5]);
            Assert.Contains("(2 onkruiden, 4 foto's)", screens[7]);
            Assert.Contains("swipe carousel: 1 of 4", screens[8]);
            Assert.Contains("label:  Klaproos (Kiemplant)", screens[8]);
            Assert.Contains("label: Selectie: Breedbladig, alle groeistadia (2 onkruiden, 4 foto's)", screens[11]);
        }

        [Fact]
        public void DetailShowsTheWeedSwipesAndStoresTheFavourite()
        {
            var session = new AppSession();
            // The favourite is set after swiping, so it belongs to Kweek, weed 8 of 14, not to the
            // tapped Kleefkruid (7 of 14). Back in the list, Kweek's row is scrolled to and marked
            // isfav.png.
            var screens = session.Run("Android", "tap open menu", "tap Onkruiden", "tap Kleefkruid", "swipe pages 2", "tap Maak favoriet", "tap up");

            Assert.Contains("# 7 / 14", screens[3]);
            Assert.Matches("label: Gewassen\\n.*label: Granen, koolzaad en suikerbieten.\\n.*label: Herkenning\\n.*label: Kransen", screens[3]);
            Assert.Contains("label: Kleefkruid kan legering", screens[3]);
            Assert.Contains("# 8 / 14", screens[4]);
            Assert.Contains("label: Kweek", screens[4]);
            Assert.Contains("toolbar: Verwijder favoriet (foto_favs.png)", screens[5]);
            Assert.Contains("row: (scrolled to) picture of 132 bytes | Kweek | isfav.png", screens[6]);

            var restarted = session.Run("Android", "tap open menu", "tap Onkruiden", "tap Kleefkruid", "swipe pages 2");
            Assert.Contains("Kweek | isfav.png", restarted[2]);
            Assert.Contains("toolbar: Verwijder favoriet", restarted[4]);
        }

        [Fact]
        public void PhotoViewerZoomsMovesAndRestoresTheTitle()
        {
            var screens = new AppSession().Run("Android", "tap open menu", "tap Onkruiden", "tap Kleefkruid", "tap 8", "pinch pinch 2", "pan pan 500 -20", "tap up");

            Assert.Contains("swipe pages: 2 of 2", screens[4]);
            Assert.Contains("# Kleefkruid 2 / 2", screens[4]);
            Assert.Contains("zoomed 2x, moved 0,0 (pinch)", screens[5]);
            // Panning by 500 across comes out as 180 while -20 passes unchanged; 180 is half the
            // extra width of the default 360-wide screen at 2x, (720 − 360) / 2.
            Assert.Contains("zoomed 2x, moved 180,-20", screens[6]);
            Assert.Contains("# 7 / 14", screens[7]);
        }

        [Theory]
        [InlineData("Android")]
        [InlineData("UWP")]
        public void FotosFollowEachOtherAndOpenTheDetail(string platform)
        {
            // The carousel holds 28 photos of the 14 weeds and opens at 1 on Akkerdistel's
            // Kiemplant photo. Swiping to 3 shows position 4 on Duist, which Details opens as 2 /
            // 14. After the detail moves to weed 3 and the user goes up, the carousel follows to 5
            // on Echte kamille's Kiemplant photo.
            var screens = new AppSession().Run(platform, "tap open menu", "tap Foto's", "swipe carousel 3", "tap Details", "swipe pages 2", "tap up");

            Assert.Contains("swipe carousel: 1 of 28", screens[2]);
            Assert.Contains("label:  Akkerdistel (Kiemplant)", screens[2]);
            Assert.Contains("label:  Duist", screens[3]);
            Assert.Contains("swipe carousel: 4 of 28", screens[3]);
            Assert.Matches("\\[\\d+\\] row: (\\(scrolled to\\) )?(#EC922D \\| )?picture of 132 bytes\\n(.*\\n){2}.*\\(scrolled to\\)", screens[3]);
            Assert.Contains("# 2 / 14", screens[4]);
            Assert.Contains("label: Duist", screens[4]);
            Assert.Contains("label:  Echte kamille (Kiemplant)", screens[6]);
            Assert.Contains("swipe carousel: 5 of 28", screens[6]);
        }

        [Fact]
        public void FavorietenListsFavouritesAndDropsARemovedOne()
        {
            // Maak favoriet on the carousel's first photo marks Akkerdistel; removing it on its
            // detail page must drop it from Favorieten once the user goes up.
            var screens = new AppSession().Run("Android", "tap open menu", "tap Foto's", "tap Maak favoriet", "tap open menu", "tap Favorieten", "tap Akkerdistel", "tap Verwijder favoriet", "tap up");

            Assert.Contains("row: picture of 132 bytes | Akkerdistel | isfav.png", screens[5]);
            Assert.Contains("label: Akkerdistel", screens[6]);
            Assert.Contains("toolbar: Maak favoriet", screens[7]);
            Assert.DoesNotContain("Akkerdistel", screens[8]);
        }

        [Theory]
        [InlineData("Android")]
        [InlineData("UWP")]
        public void QuizScoresRoundsAndKeepsTheStatistics(string platform)
        {
            var session = new AppSession();
            // Each round is one start, three commands for each of ten questions, and a cancel: 32
            // commands in all.
            var commands = new[] { "tap open menu", "tap Quiz" }.ToList();
            for (var round = 0; round < 3; round++)
            {
                commands.Add("tap Start de quiz");
                for (var question = 0; question < 10; question++)
                    commands.AddRange(new[] { "tap arrowRight", "tap button", "tap arrowRight" });
                commands.Add("cancel");
            }
            var screens = session.Run(platform, commands.ToArray());

            Assert.Contains("label: Aantal keer gespeeld: 0", screens[2]);
            var scores = new int[3];
            for (var round = 0; round < 3; round++)
            {
                // Round r starts at screen 3 + 32r, whose first question shows four distinct names
                // marked #EC922D. Answer q is the screen after its button tap, at first + 2 + 3q,
                // and the score alert comes at first + 30. For round 1 that gives screens 35, 37
                // and 65.
                var first = 3 + round * 32;
                var names = Regex.Matches(screens[first], "button: (.*) #EC922D").Select(m => m.Groups[1].Value);
                Assert.Equal(4, names.Distinct().Count());
                var answers = Enumerable.Range(0, 10).Select(q => screens[first + 2 + 3 * q]).ToList();
                Assert.All(answers, a => Assert.Contains(" green", a));
                Assert.All(answers, a => Assert.Matches("image: thumbs(up|down).png", a));
                // Every answer screen shows green and a thumb, and one without red counts 10
                // points, so a round scores 0 to 100 in steps of 10.
                scores[round] = 10 * answers.Count(a => !a.Contains(" red"));
                Assert.Contains("~ sound: " + (answers[0].Contains(" red") ? "wrong" : "right"), answers[0]);
                Assert.Contains("Uw score is " + scores[round] + ".", screens[first + 30]);
                Assert.Contains("ok: Opnieuw", screens[first + 30]);
            }
            var last = screens.Last();
            Assert.Contains("label: Aantal keer gespeeld: 3", last);
            Assert.Matches("label: Hoogste score\\n.*label: " + scores.Max() + "\\n", last);
            // Convert.ToInt32 rounds the mean to the nearest whole number. Three multiples of ten
            // average to a whole number or one a third off it, so no ties arise; for example, 70,
            // 80 and 80 give 76.67 and then 77.
            Assert.Matches("label: Gemiddelde score\\n.*label: " + System.Convert.ToInt32(scores.Average()) + "\\n", last);
            Assert.Contains("label: Aantal keer gespeeld: 3", session.Run(platform, "tap open menu", "tap Quiz")[2]);
        }

        [Fact]
        public void QuizSoundToggleIsStored()
        {
            var session = new AppSession();
            // Geluid turns sound off before the first answer, so that answer plays no sound, and a
            // second run starts the quiz with sound still off.
            var screens = session.Run("Android", "tap open menu", "tap Quiz", "tap Start de quiz", "tap Geluid", "tap button");

            Assert.Contains("toolbar: Geluid (sound_disabled.png)", screens[4]);
            Assert.DoesNotContain("~ sound", screens[5]);
            var restarted = session.Run("Android", "tap open menu", "tap Quiz", "tap Start de quiz");
            Assert.Contains("toolbar: Geluid (sound_disabled.png)", restarted[3]);
        }

        [Fact]
        public void BackAsksToCloseAndOkClosesTheApp()
        {
            var screens = new AppSession().Run("Android", "back", "cancel", "back", "ok", "show");

            Assert.Contains("ALERT Afsluiten: Wilt u de app afsluiten?", screens[1]);
            Assert.Contains("# Informatie", screens[2]);
            Assert.Contains("(app closed)", screens[4]);
            // Five parts for a first screen plus five commands means the last show produced no
            // screen, because the app had already closed after ok.
            Assert.Equal(5, screens.Length);
        }

        [Fact]
        public void FailingLoadShowsAnErrorAlert()
        {
            var session = new AppSession();
            // The action runs once the first screen is out and before any command, dropping
            // MAB_ITEMS from the ralletec file. Opening Onkruiden then shows the SQLite error
            // inside an aggregate exception's message, and after ok the Selectie page stays.
            var screens = session.Run("Android", () =>
            {
                using (var content = new SQLiteConnection(Path.Combine(session.Documents, "ralletec")))
                    content.Execute("DROP TABLE MAB_ITEMS");
            }, "tap open menu", "tap Onkruiden", "ok");

            Assert.Contains("ALERT Fout: One or more errors occurred. (no such table: MAB_ITEMS)", screens[2]);
            Assert.Contains("# Selectie", screens[3]);
        }
    }
}
