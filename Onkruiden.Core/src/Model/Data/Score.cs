/*
 * SQLite row in MAB_SCORE holding one game score under an auto-incremented id.
 */
using Quanonor.Mobile.Data;
using SQLite;

using Onkruiden.Core.Queries;

namespace Onkruiden.Core.Model.Data
{
    [Table("MAB_SCORE")]
    public class Score : BaseModel, IBaseModel
    {
        [Column("ID"), PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Column("SPEL_SCORE")]
        public int SpelScore { get; set; }
    }
}
