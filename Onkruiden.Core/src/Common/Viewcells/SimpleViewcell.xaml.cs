/*
 * Fast-cell code for MenuCell. Setup binds the cell to its MenuListItem and adds it once, by
 * CellId, to MenuPage.FastCells. Reset rebinds from the current context.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using TwinTechs.Controls;

namespace Onkruiden.Core.Common.Viewcells
{
	public partial class MenuCell
	{
		public int CellId { get; private set; }

		protected override void InitializeCell()
		{
			InitializeComponent();
		}

		protected override void SetupCell(bool isRecycled)
		{
			BindCell(this.BindingContext as MenuListItem);

            if (!(from c in Views.MenuPage.FastCells select c.CellId).Contains(this.CellId))
            {
                Views.MenuPage.FastCells.Add(this);
            }
		}

		public void Reset()
		{
			BindCell(this.BindingContext as MenuListItem);
		}

		protected void BindCell(MenuListItem item)
		{
			if (item == null) return;

			// Copies the colours, id, image and text onto the named XAML views. The box takes the
			// same background as the container.
			Text.TextColor = item.TextColor;
			Container.BackgroundColor = item.BackgroundColor;
			box.BackgroundColor = item.BackgroundColor;
			CellId = item.CellId;
			Image.Source = item.Image;
			Text.Text = item.Text;
		}
	}
}
