/*
 * SQLite row in MAB_FAVORIETEN that marks one weed as a favourite by its id.
 */
using Quanonor.Mobile.Data;
using SQLite;
using Onkruiden.Core.Queries;
using Onkruiden.Core.Model.Onkruiden;

namespace Onkruiden.Core.Model.Data
{
    [Table("MAB_FAVORIETEN")]
    public class Favoriet : BaseModel, IBaseModel
    {
        [Column("FAV_ID"), PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Column("ITM_ID")]
        public int OnkruidId { get; set; }

        /// <summary>
        /// Not cached: every read calls GetOneById again.
        /// </summary>
        public Onkruid Onkruid { get { return OnkruidQueryHelper.GetOneById(this.OnkruidId); } }
    }
}
