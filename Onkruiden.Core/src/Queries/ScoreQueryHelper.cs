/*
 * Works out quiz score statistics from the Score table in the user database and adds a new row for
 * each game played.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Data;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class ScoreQueryHelper
    {
        public static int GetGemiddeldeScore()
        {
            var table = DependencyService.Get<ISqliteHelperRalletec>().GetUserDatabaseConnection().Table<Score>();
            // An empty table returns 0 here, so Average never runs on an empty list.
            if (table.CountAsync().Result <= 0) return 0;

            var scorelist = table.ToListAsync().Result;

            // Convert.ToInt32 rounds the average to the nearest whole number, with ties going to
            // the even one. Scores 3 and 4 average 3.5 and give 4, while 2 and 3 average 2.5 and
            // give 2.
            return Convert.ToInt32(scorelist.Average(r => r.SpelScore));
        }

        public static int GetHoogsteScore()
        {
            var table = DependencyService.Get<ISqliteHelperRalletec>().GetUserDatabaseConnection().Table<Score>();
            if (table.CountAsync().Result <= 0) return 0;

            var scorelist = table.ToListAsync().Result;

            return Convert.ToInt32(scorelist.Max(r => r.SpelScore));
        }

        /// <summary>
        /// The Id comes from GetId, so every score gets a new row.
        /// </summary>
        public static async Task InsertScore(int score)
        {
            await DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetUserDatabaseConnection()
                .InsertOrReplaceAsync(new Score
                    {
                        Id = QueryHelperRalletec.GetId<Score>(),
                        SpelScore = score
                    });
        }

        public static int AmountPlayed()
        {
            // Because InsertScore adds one row per game, the row count is the number of games
            // played.
            return DependencyService.Get<ISqliteHelperRalletec>().GetUserDatabaseConnection().Table<Score>().CountAsync().Result;
        }
    }
}
