using Quanonor.Mobile.Data;
using SQLite;
using Onkruiden.Core.Queries;

namespace Onkruiden.Core.Model.Onkruiden
{
    /// <summary>
    /// A photo of a weed, small and large; AfbeeldingType tells seedling (KI) from adult (VO).
    /// </summary>
    [Table("MAB_AFBEELDINGEN")]
    public class Afbeelding : BaseModel, IBaseModel
    {
        private Onkruid _onkruid;

        [Column("ABG_ID"), PrimaryKey]
        public int Id { get; set; }
        [Column("AFBEELDING_LARGE")]
        public byte[] AfbeeldingLarge { get; set; }
        [Column("AFBEELDING_SMALL")]
        public byte[] AfbeeldingSmall { get; set; }
        [Column("VOLGNR")]
        public short Volgnummer { get; set; }
        [Column("TITEL")]
        public string Titel { get; set; }
        [Column("ITM_ID")]
        public int OnkruidId { get; set; }
        [Column("AFBEELDINGTYPE")]
        public string AfbeeldingType { get; set; }

        /// <summary>
        /// Set by callers that hold the weed already, else loaded by OnkruidId and kept.
        /// </summary>
        [Ignore]
        public Onkruid Onkruid
        {
            get { return _onkruid ?? (_onkruid = OnkruidQueryHelper.GetOneById(this.OnkruidId)); }
            set { _onkruid = value; }
        }
    }
}
