/*
 * Fast-cell view for an image list entry. Each setup binds the cell to its AfbeeldingListItem and
 * adds it to FotoPage.FastCells if no cell with that CellId is listed yet. Reset rebinds the cell
 * from its current context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using TwinTechs.Controls;
using Onkruiden.Core.Views;
using Onkruiden.Core.Common;

namespace Onkruiden.Core.Common.Viewcells
{
	public partial class ImageCell
	{
		public int CellId { get; private set; }

		protected override void InitializeCell()
		{
			InitializeComponent();
		}

		protected override void SetupCell(bool isRecycled)
		{
			BindCell(this.BindingContext as AfbeeldingListItem);

            // Runs after BindCell, so the check uses the item's id. A null context leaves CellId
            // as it was.
            if (!(from c in FotoPage.FastCells select c.CellId).Contains(this.CellId))
            {
                FotoPage.FastCells.Add(this);
            }
		}

		public void Reset()
		{
			BindCell(this.BindingContext as AfbeeldingListItem);
		}

		protected void BindCell(AfbeeldingListItem item)
		{
			if (item == null) return;

			CellId = item.CellId;
			Thumbnail.Source = item.Thumbnail;
			Fav.IsVisible = item.IsFavoriet;
			// Selected items get the orange background and scale to 1.0. Other items are white and
			// scale to 0.8, animated over 100 ms.
			Stack.BackgroundColor = item.Selected ? Constants.OrangeColor : Color.White;
			Stack.ScaleTo(item.Selected ? 1.0 : 0.8, 100, Easing.SpringIn);
		}
	}
}
