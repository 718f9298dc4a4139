// Stand-in for TwinTechsLib's FastCell (TwinTechs.Controls), the base of the app's list cells. It is a plain
// Xamarin.Forms ViewCell: InitializeCell runs once, when the cell is made, and SetupCell on every change of
// BindingContext, so the cell shows the row it is bound to.
using Xamarin.Forms;

namespace TwinTechs.Controls
{
    public abstract class FastCell : ViewCell
    {
        private bool hasShownItem;

        protected FastCell()
        {
            InitializeCell();
        }

        /// <summary>
        /// Builds the cell's views. Called once, from the constructor, before the subclass's own constructor body.
        /// </summary>
        protected abstract void InitializeCell();

        /// <summary>
        /// Fills the views from BindingContext, which may be null when the list lets go of the cell.
        /// isRecycled is true when the cell has already shown an earlier item.
        /// </summary>
        protected abstract void SetupCell(bool isRecycled);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetupCell(hasShownItem);
            if (BindingContext != null)
            {
                hasShownItem = true;
            }
        }
    }
}
