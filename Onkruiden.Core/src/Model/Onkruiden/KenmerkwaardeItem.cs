/*
 * SQLite row in MAB_KENMERKWAARDE_ITEMS that links a weed to a characteristic value. Each side is
 * resolved through the query helpers and cached per instance.
 */
using Quanonor.Mobile.Data;
using SQLite;
using Onkruiden.Core.Queries;

namespace Onkruiden.Core.Model.Onkruiden
{
    [Table("MAB_KENMERKWAARDE_ITEMS")]
    public class KenmerkwaardeItem : BaseModel, IBaseModel
    {
        private Onkruid _onkruid;
        private KenmerkWaarde _kenmerkwaarde;

        [Column("KIM_ID"), PrimaryKey]
        public int Id { get; set; }
        [Column("ITM_ID")]
        public int OnkruidId { get; set; }
        [Column("KWE_ID")]
        public int KenmerkwaardeId { get; set; }

        /// <summary>
        /// The ?? assignment looks the weed up once. If that lookup returns null, it runs again on
        /// the next access.
        /// </summary>
        public Onkruid Onkruid { get { return _onkruid ?? (_onkruid = OnkruidQueryHelper.GetOneById(this.OnkruidId)); } }
        public KenmerkWaarde Kenmerkwaarde { get { return _kenmerkwaarde ?? (_kenmerkwaarde = KenmerkwaardeQueryHelper.GetOneById(this.KenmerkwaardeId)); } }
    }
}
