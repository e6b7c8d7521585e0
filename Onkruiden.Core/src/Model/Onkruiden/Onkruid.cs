using System.Collections.Generic;
using System.Threading.Tasks;
using Quanonor.Mobile.Data;
using SQLite;
using Onkruiden.Core.Model.Data;
using Onkruiden.Core.Queries;

namespace Onkruiden.Core.Model.Onkruiden
{
    /// <summary>
    /// A weed; photos, texts and traits are loaded on first access and kept.
    /// </summary>
    [Table("MAB_ITEMS")]
    public class Onkruid : BaseModel, IBaseModel
    {
        private Afbeelding _thumbnail;
        private List<Afbeelding> _afbeeldingen;
        private List<Tekst> _teksten;
        private List<OnkruidKenmerkwaarde> _kenmerkWaarden;

        [Column("ITM_ID"), PrimaryKey]
        public int Id { get; set; }
        [Column("NAAM")]
        public string Naam { get; set; }
        [Column("OMSCHRIJVING")]
        public string Omschrijving { get; set; }
        [Column("GEWASSEN")]
        public string Gewassen { get; set; }
        [Column("HERKENNING")]
        public string Herkenning { get; set; }

        /// <summary>
        /// The first photo of the weed, with only its small image read.
        /// </summary>
        [Ignore]
        public Afbeelding Thumbnail { get { return _thumbnail ?? (_thumbnail = AfbeeldingQueryHelper.GetOneWithSmallAfbeeldingByOnkruidId(this.Id)); } }
        [Ignore]
        public List<Afbeelding> Afbeeldingen { get { return _afbeeldingen ?? (_afbeeldingen = AfbeeldingQueryHelper.GetByOnkruidId(this.Id)); } }
        [Ignore]
        public List<Tekst> Teksten { get { return _teksten ?? (_teksten = TekstQueryHelper.GetByOnkruidId(this.Id)); } }
        [Ignore]
        public List<OnkruidKenmerkwaarde> KenmerkWaarden { get { return _kenmerkWaarden ?? (_kenmerkWaarden = KenmerkwaardeItemQueryHelper.GetKenmerkenForOnkruid(this.Id)); } }

        /// <summary>
        /// Wrong names offered beside this weed's own name in the quiz.
        /// </summary>
        [Ignore]
        public List<string> MogelijkeAntwoorden { get; } = new List<string>();

        /// <summary>
        /// Read from the favourites table; setting it stores or deletes the weed's row before it
        /// returns, off the main thread so that the helper's await cannot wait for it.
        /// </summary>
        [Ignore]
        public bool IsFavoriet
        {
            get { return FavorietQueryHelper.IsFavoriet(this.Id); }
            set
            {
                var favoriet = FavorietQueryHelper.GetOneByOnkruidId(this.Id);
                if (value && favoriet == null)
                {
                    var nieuw = new Favoriet { Id = QueryHelperRalletec.GetId<Favoriet>(), OnkruidId = this.Id };
                    Task.Run(() => FavorietQueryHelper.InsertOrReplace(nieuw)).Wait();
                }
                else if (!value && favoriet != null)
                {
                    Task.Run(() => FavorietQueryHelper.Delete(favoriet)).Wait();
                }
                OnPropertyChanged();
            }
        }
    }
}
