/*
 * List entry for one weed image. A factory builds it, copying the weed's favourite flag and
 * choosing the small or large image bytes.
 */
using System;
using Xamarin.Forms;
using Onkruiden.Core.Model.Onkruiden;
using System.IO;
using TwinTechs.Controls;
using Onkruiden.Core.Views;

namespace Onkruiden.Core.Common.Viewcells
{
    public class AfbeeldingListItem : ListItem
    {
        private bool _isFavoriet;

        public ImageSource Thumbnail { get; set; }
        /// <summary>
        /// Raises change notification so that bound cells can show or hide the favourite marker.
        /// </summary>
        public bool IsFavoriet { get { return _isFavoriet; } set { _isFavoriet = value; this.OnPropertyChanged("IsFavoriet"); } }

        public Onkruid Onkruid { get; set; }
        public Afbeelding Afbeelding { get; set; }

        public static AfbeeldingListItem Create(Onkruid onkruid, Afbeelding afbeelding, bool isSmall)
        {
            // The Guid suffix gives each item for the same weed its own Text. The stream lambda
            // makes a new MemoryStream over the chosen byte array each time it runs.
            return new AfbeeldingListItem
            {
                Text = onkruid.Naam + "_" + Guid.NewGuid(),
                Thumbnail = ImageSource.FromStream(() => new MemoryStream(isSmall ? afbeelding.AfbeeldingSmall : afbeelding.AfbeeldingLarge)),
                CellId = afbeelding.Id,
                Onkruid = onkruid,
                IsFavoriet = onkruid.IsFavoriet,
                Afbeelding = afbeelding
            };
        }
    }
}
