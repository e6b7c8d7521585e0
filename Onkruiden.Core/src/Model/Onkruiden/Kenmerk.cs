using Quanonor.Mobile.Data;
using SQLite;

namespace Onkruiden.Core.Model.Onkruiden
{
    /// <summary>
    /// A trait, such as the weed group, whose values are KenmerkWaarde rows.
    /// </summary>
    [Table("MAB_KENMERKEN")]
    public class Kenmerk : BaseModel, IBaseModel
    {
        [Column("KMK_ID"), PrimaryKey]
        public int Id { get; set; }
        [Column("NAAM")]
        public string Naam { get; set; }
    }
}
