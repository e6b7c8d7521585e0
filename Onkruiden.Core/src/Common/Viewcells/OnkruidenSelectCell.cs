/*
 * A recycled list cell that copies display values from its OnkruidenListItem binding context into
 * its named controls. SetupCell binds the cell and then adds it once, keyed by CellId, to the
 * shared OnkruidenPage.FastCells list. Reset binds again, so changed item values show without
 * recycling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Common.Extensions;
using Onkruiden.Core.Views;
using TwinTechs.Controls;
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Viewcells
{
    public partial class OnkruidenSelectCell :FastCell
    {

        public int CellId { get; private set; }

        protected override void InitializeCell()
	{
		InitializeComponent();
	}

        protected override void SetupCell(bool isRecycled)
	{
		 BindCell(this.BindingContext as OnkruidenListItem);
		// This check runs after BindCell, so it uses the CellId of the item just bound; a cell
		// whose id is already listed is not added twice.
		if (!OnkruidenPage.FastCells.Select(c => c.CellId).Contains(this.CellId))
		{
			OnkruidenPage.FastCells.Add(this);
		}
	}
	public void Reset()
	{
		 BindCell(this.BindingContext as OnkruidenListItem);
	}
	protected void BindCell(OnkruidenListItem item)
	{
		// If the context is null or not an OnkruidenListItem, every control keeps its previous
		// values, and so does CellId.
		if (item == null)
		{
			return;
		}
		
		Stack.HorizontalOptions=LayoutOptions.FillAndExpand;
		
		Text.TextColor = item.TextColor;
		Thumbnail.Source = item.Thumbnail;
		Container.BackgroundColor = item.BackgroundColor;
		
		box.BackgroundColor = item.BackgroundColor;
		CellId = item.CellId;
		IsFavoriet.IsVisible= item.IsFavoriet;

		Text.Text = item.Text;
	}

}
}
