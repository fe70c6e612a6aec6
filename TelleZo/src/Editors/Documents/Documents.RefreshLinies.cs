/*
 * Manages the line grid of the sales document editor and the budget totals panel. Each Refresh
 * method copies the non-deleted lines of one gestor dataset, sorted by Posicio, into a new
 * DSDocuments and binds the grid to that copy. Each Reorder method walks the bound copy and writes
 * consecutive positions back into the gestor's rows, matched by id, so it needs the grid to be
 * bound to the same table type first. EliminarLiniaFactura deletes the selected invoice lines and
 * their content rows in the gestor dataset. RefreshTotalPressupost derives the base, cascaded
 * discounts, VAT, withholding and total from the budget lines and input boxes, then writes them to
 * labels and FilaDocument.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.DAL.Documents;
using TelleZo.Resources.idiomas;
using System.Data;
using Sys.CoreGestor.BLL.TipusIva;
using PressupostosVendaLiniesRow = Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesRow;
using PressupostosVendaLiniesDataTable = Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesDataTable;
using AlbaransVendaLiniesRow = Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow;
using AlbaransVendaLiniesDataTable = Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesDataTable;
using FacturesVendaLiniesRow = Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesRow;
using FacturesVendaLiniesDataTable = Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesDataTable;
using FacturesVendaLiniesContentRow = Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesContentRow;

namespace TelleZo.Editors.Documents {
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;

    /// <summary>
    /// Interaction logic for Documents.xaml
    /// </summary>
    public partial class Documents : Grid {
        /// <summary>
        /// Elimina les línies de factura seleccionades
        /// </summary>
        private void EliminarLiniaFactura()
        {
            // Every selected item is cast to an invoice line row, so this only works while the
            // grid shows invoice lines. The deletes hit the gestor's dataset, not the grid's bound
            // copy, so the selection count does not change during the loop.
            for (int i = 0; i < RadGridLinies.SelectedItems.Count; i++)
            {
                FacturesVendaLiniesRow Linia1 = (FacturesVendaLiniesRow)RadGridLinies.SelectedItems[i];


                FacturesVendaLiniesContentRow[] FacturesVendaLiniesContentToDelete;
                // Deleted rows are skipped because reading their columns throws. ToArray collects
                // the matches before any Delete runs, so the table is not changed while the query
                // is still enumerating it.
                FacturesVendaLiniesContentToDelete = _gestorFactura.DataSet.FacturesVendaLiniesContent.Where(rowContent => rowContent.RowState != DataRowState.Deleted && rowContent.Id_FacturaVendaLinia == Linia1.Id_FacturaVendaLinia).ToArray();

                foreach (FacturesVendaLiniesContentRow rowContent in FacturesVendaLiniesContentToDelete)
                    rowContent.Delete();

                // The parent line is looked up by id in the gestor dataset and deleted only after
                // its content rows have been marked deleted.
                _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(Linia1.Id_FacturaVendaLinia).Delete();

            }
        }
        //******************************************************************************************
        //   Metode   : RefreshLiniesPressupost        
        /// <summary>
        /// Refresca les línies que es visualitzen al gridview de pressupostos
        /// </summary>
        private void RefreshLiniesPressupost()
        {
            // Only live rows are taken, in ascending Posicio order, so the grid lists lines in
            // their saved sequence.
            PressupostosVendaLiniesRow[] a1 = (from PressupostosVendaLiniesRow rowLines in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>()
                                               where rowLines.RowState != DataRowState.Deleted
                                               orderby rowLines.Posicio ascending
                                               select rowLines).ToArray();

            // Merge copies the rows into a separate dataset. Edits made in the grid therefore
            // reach the gestor's rows only through methods that match by id, such as the Reorder
            // methods.
            using (DSDocuments dst = new DSDocuments())
            {
                dst.Merge(a1);

                RadGridLinies.DataContext = dst;
                RadGridLinies.ItemsSource = dst.PressupostosVendaLinies;
            }
            
        }
        

        private void ReorderLiniesPressupost()
        {
            // Positions start at 1 and are a short, so they wrap past 32767 lines.
            short pos = 1;

            // The cast throws unless the grid is bound to a budget line table, as
            // RefreshLiniesPressupost and RefreshLiniesComanda bind it. Rows are visited in the
            // bound table's row order, which becomes the new Posicio sequence.
            foreach (PressupostosVendaLiniesRow rowLines in (PressupostosVendaLiniesDataTable)RadGridLinies.ItemsSource)
            {
                // A row whose id is missing from the gestor dataset is skipped and uses no
                // position. For ids A, B and C with B missing, A gets 1 and C gets 2.
                if (_gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(rowLines.Id_PressupostVendaLinia) != null)
                {
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(rowLines.Id_PressupostVendaLinia).Posicio = pos;
                    pos++;
                }
            }
        }

        private void RefreshLiniesComanda()
        {
            // Reads the budget gestor and binds the budget line table, the same steps as
            // RefreshLiniesPressupost.
            PressupostosVendaLiniesRow[] a1 = (from PressupostosVendaLiniesRow rowLines in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>()
                                               where rowLines.RowState != DataRowState.Deleted
                                               orderby rowLines.Posicio ascending
                                               select rowLines).ToArray();

            using (DSDocuments dst = new DSDocuments()) {
                dst.Merge(a1);

                RadGridLinies.DataContext = dst;
                RadGridLinies.ItemsSource = dst.PressupostosVendaLinies;
            }

        }
        
        private void ReorderLiniesComandes()
        {
            short pos = 1;

            // Same cast requirement and numbering as ReorderLiniesPressupost, applied to the
            // budget gestor's lines.
            foreach (PressupostosVendaLiniesRow rowLines in (PressupostosVendaLiniesDataTable)RadGridLinies.ItemsSource)
            {
                if (_gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(rowLines.Id_PressupostVendaLinia) != null)
                {
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(rowLines.Id_PressupostVendaLinia).Posicio = pos;
                    pos++;
                }
            }
        }
        
        private void RefreshLiniesAlbara()
        {
            // Same filter and ordering as the budget refresh, applied to the delivery note lines
            // of _gestorAlbara.
            AlbaransVendaLiniesRow[] a1 = (from AlbaransVendaLiniesRow rowLines in _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<AlbaransVendaLiniesRow>()
                                               where rowLines.RowState != DataRowState.Deleted
                                               orderby rowLines.Posicio ascending
                                               select rowLines).ToArray();

            using (DSDocuments dst = new DSDocuments())
            {
                dst.Merge(a1);

                RadGridLinies.DataContext = dst;
                RadGridLinies.ItemsSource = dst.AlbaransVendaLinies;
            }
        }
        
        private void ReorderLiniesAlbara()
        {
            short pos = 1;

            // The cast needs the grid bound by RefreshLiniesAlbara. Lines missing from the gestor
            // dataset get no position.
            foreach (AlbaransVendaLiniesRow rowLines in (AlbaransVendaLiniesDataTable)RadGridLinies.ItemsSource)
            {
                if (_gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(rowLines.Id_AlbaranVendaLinia) != null)
                {
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(rowLines.Id_AlbaranVendaLinia).Posicio = pos;
                    pos++;
                }
            }
        }

        private void RefreshLiniesFactura()
        {
            // Binds a copy of the live invoice lines. EliminarLiniaFactura and
            // ReorderLiniesFactura both rely on this binding for their casts.
            FacturesVendaLiniesRow[] a1 = (from FacturesVendaLiniesRow rowLines in _gestorFactura.DataSet.FacturesVendaLinies.Cast<FacturesVendaLiniesRow>()
                                           where rowLines.RowState != DataRowState.Deleted
                                           orderby rowLines.Posicio ascending
                                           select rowLines).ToArray();

            using (DSDocuments dst = new DSDocuments()) {
                dst.Merge(a1);

                RadGridLinies.DataContext = dst;
                RadGridLinies.ItemsSource = dst.FacturesVendaLinies;
            }
        }
        
        private void ReorderLiniesFactura()
        {
            short pos = 1;

            // Renumbers invoice lines from 1 in the bound table's order, skipping ids the gestor
            // dataset no longer holds.
            foreach (FacturesVendaLiniesRow rowLines in (FacturesVendaLiniesDataTable)RadGridLinies.ItemsSource)
            {
                if (_gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(rowLines.Id_FacturaVendaLinia) != null)
                {
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(rowLines.Id_FacturaVendaLinia).Posicio = pos;
                    pos++;
                }
            }
        }

        private void RefreshTotalPressupost(bool modificaPreuModificat)
        {
            decimal percdesc = 0;
            decimal descscont = 0;
            decimal dimportdes = 0;
            decimal dimportdesclinies = 0;
            decimal baseimposable = 0;
            decimal dimportdesc1 = 0;
            decimal dimportdesc2 = 0;
            decimal dimportdesc3 = 0;
            decimal dimportdesc4 = 0;
            
            decimal SumImportIVA = 0;
            decimal SumImportRetencio = 0;

            // Gross amount is the sum of ImportUnitari × Quantitat over live lines that have an
            // ImportLinia. Lines with a null ImportLinia are left out of every sum below.
            dimportdes = (from PressupostosVendaLiniesRow rowpres in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>() where rowpres.RowState != DataRowState.Deleted && !rowpres.IsImportLiniaNull() select rowpres.ImportUnitari * rowpres.Quantitat).Sum();
            LbImportBase.Text = dimportdes.ToString("c");

            // Line discounts are gross minus net per line. For example, 2 units at 50 with
            // ImportLinia 90 add 10.
            dimportdesclinies = (from PressupostosVendaLiniesRow rowpres in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>() where rowpres.RowState != DataRowState.Deleted && !rowpres.IsImportLiniaNull() select rowpres.ImportUnitari * rowpres.Quantitat - rowpres.ImportLinia).Sum();

            LbImportDescuentos2.Text = dimportdesclinies.ToString("c");

            // With a zero gross the percentage is not recomputed and the label keeps its previous
            // text.
            if (dimportdes != 0) LbDescuentos2.Text = idiomas.descuentos + " (" + (dimportdesclinies / dimportdes).ToString("p") + ")";
            // The gross and line-discount rows are shown only when some line discount exists.
            if (dimportdesclinies == 0)
            {
                LbBase.Visibility = Visibility.Hidden;
                LbImportBase.Visibility = Visibility.Hidden;
                LbImportDescuentos2.Visibility = Visibility.Hidden;
                LbDescuentos2.Visibility = Visibility.Hidden;
            }
            else
            {
                LbBase.Visibility = Visibility.Visible;
                LbImportBase.Visibility = Visibility.Visible;
                LbImportDescuentos2.Visibility = Visibility.Visible;
                LbDescuentos2.Visibility = Visibility.Visible;
            }

            // The taxable base starts as the sum of net line amounts. It is stored as ImportBase
            // before the document discounts are applied.
            baseimposable = (from PressupostosVendaLiniesRow rowpres in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>() where rowpres.RowState != DataRowState.Deleted && !rowpres.IsImportLiniaNull() select rowpres.ImportLinia).Sum();

            LbImportBase4.Text = baseimposable.ToString("c");
            _gestorPressupost.FilaDocument.ImportBase = baseimposable;

            // Box values are used as fractions and applied in cascade: each one is taken from the
            // base left after the previous discount is subtracted. For example, base 1000 with
            // 0.10 gives 100, leaving 900; then 0.05 gives 45, leaving 855. An empty box adds
            // nothing.
            if (TxtDescompte1.Value != null) dimportdesc1 = baseimposable * Convert.ToDecimal(TxtDescompte1.Value);

            // The base loses the discount rounded to cents away from zero, while the label shows
            // the unrounded discount.
            baseimposable -= Math.Round(dimportdesc1, 2, MidpointRounding.AwayFromZero);
            LbImportBase1.Content = baseimposable.ToString("c");
            LbImportDescompte1.Content = dimportdesc1.ToString("c");

            if (TxtDescompte2.Value != null) dimportdesc2 = baseimposable * Convert.ToDecimal(TxtDescompte2.Value);

            baseimposable -= Math.Round(dimportdesc2, 2, MidpointRounding.AwayFromZero);
            LbImportBase2.Content = baseimposable.ToString("c");
            LbImportDescompte2.Content = dimportdesc2.ToString("c");

            if (TxtDescompte3.Value != null) dimportdesc3 = baseimposable * Convert.ToDecimal(TxtDescompte3.Value);

            baseimposable -= Math.Round(dimportdesc3, 2, MidpointRounding.AwayFromZero);
            LbImportBase3.Content = baseimposable.ToString("c");
            LbImportDescompte3.Content = dimportdesc3.ToString("c");

            if (TxtDescompteA.Value != null) dimportdesc4 = baseimposable * Convert.ToDecimal(TxtDescompteA.Value);

            baseimposable -= Math.Round(dimportdesc4, 2, MidpointRounding.AwayFromZero);
            LbImportBaseA.Content = baseimposable.ToString("c");
            LbImportDescompteA.Content = dimportdesc4.ToString("c");
            

            // The overall discount rate is measured against the pre-discount ImportBase. In the
            // example, 145 / 1000 shows 14.50%. It stays 0 when ImportBase is 0.
            if (_gestorPressupost.FilaDocument.ImportBase != 0) percdesc = (dimportdesc1 + dimportdesc2 + dimportdesc3 + dimportdesc4) / (_gestorPressupost.FilaDocument.ImportBase);
            
            LbDescuentos.Text = idiomas.descuentos + " (" + percdesc.ToString("p") + ")";

            descscont = dimportdesc1 + dimportdesc2 + dimportdesc3 + dimportdesc4;
            LbImportDescuentos.Text = descscont.ToString("c");
            // The label shows the unrounded sum. From here on, descscont holds the sum rounded to
            // cents, which the modified base and net rate use.
            descscont = Math.Round(dimportdesc1 + dimportdesc2 + dimportdesc3 + dimportdesc4, 2, MidpointRounding.AwayFromZero);
            // When asked, the modified base is reset to base minus discounts. Math.Round with only
            // a digit count rounds midpoints to even, unlike the away-from-zero rounding above.
            // Otherwise the user's box value is kept, or the cascaded base if the box is empty.
            if (modificaPreuModificat)
            {
                _gestorPressupost.FilaDocument.ImportBaseModificat = Math.Round(_gestorPressupost.FilaDocument.ImportBase - descscont, 2);
                // _carregat is false only while the box is set from code and is restored straight
                // after.
                _carregat = false;
                TxtImportBase.Value = _gestorPressupost.FilaDocument.ImportBaseModificat;
                _carregat = true;
            }
            else
            {
                if (TxtImportBase.Value != null) _gestorPressupost.FilaDocument.ImportBaseModificat = Convert.ToDecimal(TxtImportBase.Value);
                else _gestorPressupost.FilaDocument.ImportBaseModificat = Math.Round(baseimposable, 2, MidpointRounding.AwayFromZero);
            }
            // The net rate compares the modified base with the discounted base. For 800 against
            // 855 it is 1 − 0.9357, about 6.43%. It stays 0 when that base or ImportBase is zero.
            decimal percmodif = 0;
            if (_gestorPressupost.FilaDocument.ImportBase - descscont == 0) percmodif = 0;
            else if (_gestorPressupost.FilaDocument.ImportBase != 0) percmodif = 1-(_gestorPressupost.FilaDocument.ImportBaseModificat / (_gestorPressupost.FilaDocument.ImportBase - descscont));

            LbNet.Text = idiomas.desc_neto + " (" + percmodif.ToString("p") + ")";

            // VAT, withholding and the total are all computed from the modified base, not the
            // cascaded one.
            baseimposable = _gestorPressupost.FilaDocument.ImportBaseModificat;

            _carregat = false;
            TxtImportBase.Value = Math.Round(baseimposable, 2);
            _carregat = true;
            
            // VAT is computed only when the budget row has a VAT type. Percentatge is used as a
            // fraction, so 0.21 on 800 gives 168. Without a type, SumImportIVA stays 0 and only
            // the label is set to a zero amount.
            if (_gestorPressupost.FilaPressupost.IsId_TipusIvaNull() == false)
            {
                TipusIva ct = new TipusIva();
                ct.fillTipusIva(_gestorPressupost.FilaPressupost.Id_TipusIva);
                LbIva18.Text = idiomas.impuestos + " (" + ct.FilaTipusIva.Percentatge.ToString("p") + ")";
                LbImportIva18.Text = (baseimposable * ct.FilaTipusIva.Percentatge).ToString("c");
                SumImportIVA = baseimposable * ct.FilaTipusIva.Percentatge;
                // The stored VAT is rounded to cents; the label shows the unrounded product.
                _gestorPressupost.FilaDocument.ImportIVA = Math.Round(SumImportIVA, 2);
            }
            else LbImportIva18.Text = int.Parse("0").ToString("c");

            // Withholding is only computed for a positive rate. For zero, negative or an empty
            // box, SumImportRetencio stays 0. The stored Retencio follows the box (0 when it is
            // empty), and an empty box leaves the label visibility as it was.
            if (TxtRetencio.Value != null)
            {
                if (Convert.ToDecimal(TxtRetencio.Value) > 0)
                {
                    LbRet.Visibility = Visibility.Visible;
                    LbImportRetencio.Visibility = Visibility.Visible;
                    // The withheld amount is the rate times the modified base. For example, 0.15
                    // on 800 gives 120.
                    LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                    _gestorPressupost.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                    SumImportRetencio = baseimposable * _gestorPressupost.FilaDocument.Retencio;
                    LbImportRetencio.Text = SumImportRetencio.ToString("c");
                }
                else
                {
                    LbRet.Visibility = Visibility.Hidden;
                    LbImportRetencio.Visibility = Visibility.Hidden;
                    _gestorPressupost.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                }
            }
            else _gestorPressupost.FilaDocument.Retencio = 0;

            // Total is base minus withholding plus VAT. For example, 800 − 120 + 168 = 848. It is
            // stored rounded to cents and shown unrounded.
            _gestorPressupost.FilaDocument.ImportRetencio = Math.Round(SumImportRetencio, 2);
            _gestorPressupost.FilaDocument.Import = Math.Round(baseimposable - SumImportRetencio + SumImportIVA, 2);
            LbImportTotal.Text = (baseimposable - SumImportRetencio + SumImportIVA).ToString("c");
        }
    }
}
