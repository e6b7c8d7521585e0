/*
 * SQLite row in MAB_KENMERKWAARDEN for one value of a characteristic, with a sequence number and a
 * parent characteristic that loads on demand.
 */
using Quanonor.Mobile.Data;
using SQLite;

using Onkruiden.Core.Queries;

namespace Onkruiden.Core.Model.Onkruiden
{
    [Table("MAB_KENMERKWAARDEN")]
    public class KenmerkWaarde : BaseModel, IBaseModel
    {
        private Kenmerk _kenmerk;

        [Column("KWE_ID"), PrimaryKey]
        public int Id { get; set; }
        [Column("NAAM")]
        public string Naam { get; set; }
        [Column("KMK_ID")]
        public int KenmerkId { get; set; }
        [Column("VOLGNR")]
        public short Volgnummer { get; set; }

        /// <summary>
        /// Looked up on first read and then cached. If the lookup returns null, it runs again on
        /// the next read.
        /// </summary>
        public Kenmerk Kenmerk { get { return _kenmerk ?? (_kenmerk = KenmerkQueryHelper.GetOneById(this.KenmerkId)); } }
    }
}
