/*
 * SQLite row in MAB_TEKSTEN holding one titled text for a weed, with a sequence number. The weed
 * is loaded on first access.
 */
using Quanonor.Mobile.Data;
using SQLite;

using Onkruiden.Core.Queries;
namespace Onkruiden.Core.Model.Onkruiden
{
    [Table("MAB_TEKSTEN")]
    public class Tekst : BaseModel, IBaseModel
    {
        private Onkruid _onkruid;

        [Column("TKT_ID"), PrimaryKey]
        public int Id { get; set; }
        [Column("VOLGNR")]
        public short Volgnummer { get; set; }
        [Column("TITEL")]
        public string Titel { get; set; }
        [Column("TEKST")]
        public string Text { get; set; }
        [Column("ITM_ID")]
        public int OnkruidId { get; set; }

        /// <summary>
        /// Cached after the first non-null lookup by OnkruidId.
        /// </summary>
        public Onkruid Onkruid { get { return _onkruid ?? (_onkruid = OnkruidQueryHelper.GetOneById(this.OnkruidId)); } }
    }
}
