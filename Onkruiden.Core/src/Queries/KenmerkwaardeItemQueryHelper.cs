/*
 * Lists the characteristic name and value pairs linked to one weed item in the weed database.
 */
using System.Collections.Generic;
using Onkruiden.Core.Common.Interfaces;
using Onkruiden.Core.Model.Onkruiden;
using Xamarin.Forms;

namespace Onkruiden.Core.Queries
{
    public static class KenmerkwaardeItemQueryHelper
    {
        public static List<OnkruidKenmerkwaarde> GetKenmerkenForOnkruid(int onkruidId)
        {
            // The aliases KenmerkNaam and KenmerkWaarde let the rows map onto OnkruidKenmerkwaarde
            // by column name. The inner joins drop any link whose item, value or characteristic
            // row is missing.
            var query = @"SELECT KIM.ITM_ID, KMK.NAAM KenmerkNaam, KWE.NAAM KenmerkWaarde FROM MAB_KENMERKWAARDE_ITEMS KIM
                        JOIN MAB_ITEMS ITM ON KIM.ITM_ID = ITM.ITM_ID
                        JOIN MAB_KENMERKWAARDEN KWE ON KIM.KWE_ID = KWE.KWE_ID
                        JOIN MAB_KENMERKEN KMK ON KWE.KMK_ID = KMK.KMK_ID
                        WHERE KIM.ITM_ID = ?";

            return DependencyService
                .Get<ISqliteHelperRalletec>()
                .GetConnection()
                .QueryAsync<OnkruidKenmerkwaarde>(query, new object[] { onkruidId })
                .Result;
        }
    }
}
