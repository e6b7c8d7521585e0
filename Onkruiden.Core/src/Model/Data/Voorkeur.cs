/*
 * User preferences kept as a SQLite row in MAB_VOORKEUR: search text, four category filters, two
 * counts and a sound switch.
 */
using System;
using Quanonor.Mobile.Data;
using SQLite;

using Onkruiden.Core.Queries;

namespace Onkruiden.Core.Model.Data
{
    [Table("MAB_VOORKEUR")]
    public class Voorkeur : BaseModel, IBaseModel
    {
        /// <summary>
        /// Not auto-incremented, so the caller must set Id.
        /// </summary>
        [PrimaryKey, Column("VKR_ID")]
        public int Id { get; set; }

        [Column("SEARCH_TEXT")]
        public string SearchText { get; set; }

        [Column("GRASSEN")]
        public bool Grassen { get; set; }

        [Column("BREEDBLADIG")]
        public bool Breedbladig { get; set; }

        [Column("KIEMPLANT")]
        public bool Kiemplant { get; set; }

        [Column("VOLWASSEN")]
        public bool Volwassen { get; set; }

        [Column("AFBEELDINGENCOUNT")]
        public int AfbeeldingenCount { get; set; }

        [Column("ONKRUIDENCOUNT")]
        public int OnkruidenCount { get; set; }

        [Column("SOUND_ENABLED")]
        public bool SoundEnabled { get; set; }

        /// <summary>
        /// Returns without waiting for the save to finish, and callers get no task to await.
        /// </summary>
        public async void Update()
        {
            await VoorkeurQueryHelper.Update(this);
        }

        /// <summary>
        /// True when search text is set or any category flag is off. For example, all four flags
        /// true with empty text gives false.
        /// </summary>
        public bool FiltersEnabled { get { return !string.IsNullOrEmpty(this.SearchText) || !this.Grassen || !this.Breedbladig || !this.Kiemplant || !this.Volwassen; } }
    }
}
