/*
 * Handles edits in the RadGridVaris grid: when a cell edit ends, the typed price, quantity or line
 * discount is parsed into the selected MaterialItem, its line amount is recomputed and the
 * detailed description refreshed; when a row edit ends, the edit is committed, the grid rebound
 * and the materials recalculated.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using System.Windows.Controls;

namespace TelleZo
{
    /// <summary>
    /// Esta clase representa el asistente
    /// </summary>
    public partial class Assistent : Window
    {
        private void RadGridVaris_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // The price reads a plain TextBox, while quantity and discount read a RadMaskedTextBox
            // value and keep their old value when that value is null.
            if (e.Cell.Column.Name == nameof(ColPreuBaseVendaV))
                ((MaterialItem)RadGridVaris.SelectedItem).PreuBaseVenda = decimal.Parse(((System.Windows.Controls.TextBox)e.EditingElement).Text);
            else if(e.Cell.Column.Name == nameof(ColQuantitatV))
                ((MaterialItem)RadGridVaris.SelectedItem).Quantitat = ((RadMaskedTextBox)e.EditingElement).Value is object quantitat ? double.Parse(quantitat.ToString()) : ((MaterialItem)RadGridVaris.SelectedItem).Quantitat;
            else if (e.Cell.Column.Name == nameof(ColDtoLineaV))
                ((MaterialItem)RadGridVaris.SelectedItem).DtoLinea = ((RadMaskedTextBox)e.EditingElement).Value is object dtoLinea ? double.Parse(dtoLinea.ToString()) : ((MaterialItem)RadGridVaris.SelectedItem).DtoLinea;
            
            ((MaterialItem)RadGridVaris.SelectedItem).ImportLinea = ((MaterialItem)RadGridVaris.SelectedItem).PreuBaseVenda * (decimal)((MaterialItem)RadGridVaris.SelectedItem).Quantitat * (1 - (decimal)((MaterialItem)RadGridVaris.SelectedItem).DtoLinea);
            // The line amount is computed just above, before this call, so price 10, quantity 3
            // and discount 0.1 give 10 × 3 × 0.9 = 27, which means the discount is a fraction, not
            // a percentage.
            ActualizarDescripcionDetallada();
        }

        private void RadGridVaris_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commits first so the rebind shows the updated items before materials are
            // recalculated.
            RadGridVaris.CommitEdit();
            RadGridVaris.Rebind();
            RecalculateMaterials();
        }
    }
}
