/*
 * Recalculates an invoice's totals from its lines and from four cascading discounts, shows them on
 * the form's labels and stores the rounded results on `_gestorFactura.FilaDocument`, and also
 * copies selected quote lines together with their content rows. `RefreshBaseFactura` reads the
 * line rows, the discount, net-base and retention controls and the invoice's tax type. It writes
 * `ImportBase`, `ImportBaseModificat`, `ImportIVA`, `Retencio`, `ImportRetencio` and `Import`.
 * `CopiarLiniaPressupost` works on `_gestorPressupost`'s dataset and uses the shared fields `i`
 * and `j` to hand out new negative ids.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.TipusIva;
using FacturesVendaLiniesRow = Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesRow;
using PressupostosVendaLiniesRow = Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesRow;
using PressupostosVendaLiniesContentRow = Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesContentRow;

namespace TelleZo.Editors.Documents
{
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    public partial class Documents : Grid
    {
        /// <summary>
        /// With modificaPreuModificat true, the net base is recomputed and pushed into
        /// TxtImportBase. With it false, the value already in TxtImportBase is kept as the modified
        /// base. Only lines whose ImportLinia is not null and that are not deleted take part in
        /// every sum below.
        /// </summary>
        private void RefreshBaseFactura(bool modificaPreuModificat)
        {
            // The flag is saved so it can be restored after the temporary change made while
            // writing TxtImportBase.
            var carregat = _carregat;

            // Propietats temporals

            var importBaseDescompte1 = 0m;
            var importBaseDescompte2 = 0m;
            var importBaseDescompte3 = 0m;
            var importBaseDescompteA = 0m;
            var importBaseL = 0m;
            var importBase = 0m;
            var percentatgeDescompte = 0m;
            var importIva = 0m;
            var importRetencio = 0m;

            // Gross amount before line discounts: unit price times quantity summed over the lines.
            importBase = _gestorFactura.DataSet.FacturesVendaLinies
                .Cast<FacturesVendaLiniesRow>()
                .Where(rowfac => rowfac.RowState != DataRowState.Deleted && !rowfac.IsImportLiniaNull())
                .Sum(m => (m.ImportUnitari * m.Quantitat));

            LbImportBase.Text = importBase.ToString("c");

            // The gross total is kept, because importBase is reused for the line discount sum and
            // then for the net line total.
            importBaseL = importBase;

            // Total of the line-level discounts: for each line, the gross amount minus its
            // ImportLinia. For example, 2 × 50 with ImportLinia 90 adds 10.
            importBase = _gestorFactura.DataSet.FacturesVendaLinies
                .Cast<FacturesVendaLiniesRow>()
                .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                .Sum(m => (m.ImportUnitari * m.Quantitat - m.ImportLinia));

            LbImportDescuentos2.Text = importBase.ToString("c");
            // The percentage is shown only when there is a gross amount to divide by; 10 of
            // discount on 100 gross shows 10 %.
            if (importBaseL != 0)
                LbDescuentos2.Text = TelleZo.Resources.idiomas.idiomas.descuentos + " (" +
                                     (importBase / importBaseL).ToString("p") + ")";

            // The gross, base and line discount labels are shown only when at least one line
            // carries a discount.
            if (importBase == 0)
            {
                LbBase.Visibility = Visibility.Collapsed;
                LbImportBase.Visibility = Visibility.Collapsed;
                LbImportDescuentos2.Visibility = Visibility.Collapsed;
                LbDescuentos2.Visibility = Visibility.Collapsed;
            }
            else
            {
                LbBase.Visibility = Visibility.Visible;
                LbImportBase.Visibility = Visibility.Visible;
                LbImportDescuentos2.Visibility = Visibility.Visible;
                LbDescuentos2.Visibility = Visibility.Visible;
            }

            // Net line total, the starting point of the document-level discount cascade.
            importBase = _gestorFactura.DataSet.FacturesVendaLinies.Cast<FacturesVendaLiniesRow>()
                .Where(rowfac => rowfac.RowState != DataRowState.Deleted && !rowfac.IsImportLiniaNull())
                .Sum(m => (m.ImportLinia));

            LbImportBase4.Text = importBase.ToString("c");

            // ImportBase keeps the unrounded line total; later percentages and the modified base
            // are measured against it.
            _gestorFactura.FilaDocument.ImportBase = importBase;

            // The cascade always starts from the line total. With modificaPreuModificat false, a
            // value the user typed in the net base is kept and read back from TxtImportBase below.
            if (!modificaPreuModificat)
                importBase = Math.Round(importBase, 2);
            else
                importBase = Math.Round(importBase, 2);

            // Descompte 1
            if (TxtDescompte1.Value != null) importBaseDescompte1 = importBase * Convert.ToDecimal(TxtDescompte1.Value);

            // Each discount applies to the base left by the previous one, and its rate is
            // multiplied directly, so 0.10 means 10 %. For example, from 1000 with 0.10 and then
            // 0.05: 100 off leaves 900, then 45 off leaves 855. The amount is subtracted rounded
            // to cents away from zero, but it is shown unrounded.
            importBase -= Math.Round(importBaseDescompte1, 2, MidpointRounding.AwayFromZero);
            LbImportBase1.Content = importBase.ToString("c");
            LbImportDescompte1.Content = importBaseDescompte1.ToString("c");

            // Descompte 2
            if (TxtDescompte2.Value != null) importBaseDescompte2 = importBase * Convert.ToDecimal(TxtDescompte2.Value);

            importBase -= Math.Round(importBaseDescompte2, 2, MidpointRounding.AwayFromZero);
            LbImportBase2.Content = importBase.ToString("c");
            LbImportDescompte2.Content = importBaseDescompte2.ToString("c");

            // Descompte 3
            if (TxtDescompte3.Value != null) importBaseDescompte3 = importBase * Convert.ToDecimal(TxtDescompte3.Value);

            importBase -= Math.Round(importBaseDescompte3, 2, MidpointRounding.AwayFromZero);
            LbImportBase3.Content = importBase.ToString("c");
            LbImportDescompte3.Content = importBaseDescompte3.ToString("c");

            // Descompte Addicional
            if (TxtDescompteA.Value != null) importBaseDescompteA = importBase * Convert.ToDecimal(TxtDescompteA.Value);

            importBase -= Math.Round(importBaseDescompteA, 2, MidpointRounding.AwayFromZero);
            LbImportBaseA.Content = importBase.ToString("c");
            LbImportDescompteA.Content = importBaseDescompteA.ToString("c");

            // Share of the four discount amounts in ImportBase. When ImportBase is zero, the gross
            // total is used as the value instead.
            if (_gestorFactura.FilaDocument.ImportBase != 0)
                percentatgeDescompte = (importBaseDescompte1 + importBaseDescompte2 + importBaseDescompte3 + importBaseDescompteA) / _gestorFactura.FilaDocument.ImportBase;
            else
                percentatgeDescompte = importBaseL;

            LbDescuentos.Text = TelleZo.Resources.idiomas.idiomas.descuentos + " (" + percentatgeDescompte.ToString("p") + ")";

            LbImportDescuentos.Text = (importBaseDescompte1 + importBaseDescompte2 + importBaseDescompte3 + importBaseDescompteA).ToString("c");

            // From here on, percentatgeDescompte holds the total discount amount rounded to cents,
            // not a percentage.
            percentatgeDescompte = Math.Round(importBaseDescompte1 + importBaseDescompte2 + importBaseDescompte3 + importBaseDescompteA, 2, MidpointRounding.AwayFromZero);

            // ImportBase minus the rounded total discount gives the same net base as the cascade,
            // up to rounding; in the example it is 1000 − 145 = 855.
            if (modificaPreuModificat)
            {
                _gestorFactura.FilaDocument.ImportBaseModificat = Math.Round(_gestorFactura.FilaDocument.ImportBase - percentatgeDescompte, 2);
                // _carregat is false while TxtImportBase is written, so code that checks the flag
                // sees the form as not loaded during this programmatic change.
                _carregat = false;
                TxtImportBase.Value = _gestorFactura.FilaDocument.ImportBaseModificat;
                _carregat = true;
            }
            else
            {
                // When the box is empty, the cascade result rounded to cents becomes the modified
                // base.
                if (TxtImportBase.Value != null) _gestorFactura.FilaDocument.ImportBaseModificat = Convert.ToDecimal(TxtImportBase.Value);
                else _gestorFactura.FilaDocument.ImportBaseModificat = Math.Round(importBase, 2, MidpointRounding.AwayFromZero);
            }

            decimal percentatgeNetAlbara;

            // Extra net discount: how far the modified base falls below the discounted base. For
            // example, with ImportBase 1000, discounts 145 and a typed 800, the value is 1 −
            // 800/855 ≈ 6.43 %. A zero denominator or a zero ImportBase gives 0.
            if (_gestorFactura.FilaDocument.ImportBase - percentatgeDescompte != 0)
            {
                if (_gestorFactura.FilaDocument.ImportBase != 0)
                    percentatgeNetAlbara = 1 - (_gestorFactura.FilaDocument.ImportBaseModificat / (_gestorFactura.FilaDocument.ImportBase - percentatgeDescompte));
                else
                    percentatgeNetAlbara = 0;
            }
            else
            {
                percentatgeNetAlbara = 0;
            }
            LbNet.Text = TelleZo.Resources.idiomas.idiomas.desc_neto + " (" + percentatgeNetAlbara.ToString("p") + ")";

            // The saved flag is restored here, undoing the true set above when it was false on
            // entry.
            _carregat = carregat;

            //IVA
            if (!_gestorFactura.FilaFactura.IsId_TipusIvaNull())
            {
                // The rate comes from the invoice's tax type row and is applied to the cascade
                // base, not to ImportBaseModificat. With no tax type, importIva stays 0 and
                // ImportIVA is not written.
                var tipusIva = new TipusIva();
                tipusIva.fillTipusIva(_gestorFactura.FilaFactura.Id_TipusIva);

                LbIva18.Text = TelleZo.Resources.idiomas.idiomas.impuestos + " (" +
                               tipusIva.FilaTipusIva.Percentatge.ToString("p") + ")";
                LbImportIva18.Text = (importBase * tipusIva.FilaTipusIva.Percentatge).ToString("c");

                importIva = importBase * tipusIva.FilaTipusIva.Percentatge;

                _gestorFactura.FilaDocument.ImportIVA = Math.Round(importIva, 2);
            }
            else
                LbImportIva18.Text = int.Parse("0").ToString("c");

            //Retencio
            if (TxtRetencio.Value != null)
            {
                // A positive rate shows the retention labels. A zero or negative rate hides them
                // but still stores the rate and computes the amount from the cascade base.
                if (Convert.ToDecimal(TxtRetencio.Value) > 0)
                {
                    LbRet.Visibility = Visibility.Visible;
                    LbImportRetencio.Visibility = Visibility.Visible;

                    LbRet.Text = TelleZo.Resources.idiomas.idiomas.retencion + " (" +
                                 Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";

                    _gestorFactura.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);

                    importRetencio = importBase * _gestorFactura.FilaDocument.Retencio;
                    LbImportRetencio.Text = importRetencio.ToString("c");
                }
                else
                {
                    LbRet.Visibility = Visibility.Collapsed;
                    LbImportRetencio.Visibility = Visibility.Collapsed;

                    LbRet.Text = TelleZo.Resources.idiomas.idiomas.retencion + " (" +
                                 Convert.ToDecimal(TxtRetencio.Value).ToString("c") + ")";

                    _gestorFactura.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);

                    importRetencio = importBase * _gestorFactura.FilaDocument.Retencio;
                    LbImportRetencio.Text = importRetencio.ToString("c");
                }
            }

            // When TxtRetencio is empty, importRetencio stays 0 and 0 is stored, while Retencio
            // keeps its previous value.
            _gestorFactura.FilaDocument.ImportRetencio = Math.Round(importRetencio, 2);

            //Total

            _gestorFactura.FilaDocument.Import = Math.Round((importBase - importRetencio) + importIva, 2);
            // Total is base minus retention plus tax. It is stored rounded to cents but shown
            // unrounded; for example, 855 − 0 + 179.55 at a 21 % rate gives 1034.55.
            LbImportTotal.Text = ((importBase - importRetencio) + importIva).ToString("c");
        }

        //Funció per copiar una línia
        private void CopiarLiniaPressupost()
        {
            // Nothing is refreshed when no lines are selected; otherwise the refresh runs once,
            // after all copies.
            if (RadGridLinies.SelectedItems.Count > 0)
            {
                for (int itemSelected = 0; itemSelected < RadGridLinies.SelectedItems.Count; itemSelected++)
                {
                    // New rows get negative ids. If any live line already has one, the last such
                    // row in table order minus 1 is used; rows −1 and −2 give −3. Otherwise −1 is
                    // used. This is recomputed for every selected line, so copies made in one call
                    // follow on from each other.
                    var Linia = (PressupostosVendaLiniesRow)RadGridLinies.SelectedItems[itemSelected];

                    //Comptador de quina questà a valor negatiu

                    if (_gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>()
                        .Count(m => m.RowState != DataRowState.Deleted && m.Id_PressupostVendaLinia < 0) > 0)
                        i = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>()
                                .Last(m => m.RowState != DataRowState.Deleted && m.Id_PressupostVendaLinia < 0)
                                .Id_PressupostVendaLinia - 1;
                    else
                        i = -1;

                    // The copy is made only if the selected id still matches a non-deleted line in
                    // the dataset.
                    if (_gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>()
                        .Count(row => row.RowState != DataRowState.Deleted && row.Id_PressupostVendaLinia == Linia.Id_PressupostVendaLinia) > 0)
                    {
                        var rowLinia = _gestorPressupost.DataSet.PressupostosVendaLinies
                            .Cast<PressupostosVendaLiniesRow>().Where(row => row.RowState != DataRowState.Deleted && row.Id_PressupostVendaLinia == Linia.Id_PressupostVendaLinia)
                            .First();

                        var rowLiniaContent = _gestorPressupost.DataSet.PressupostosVendaLiniesContent
                            .Cast<PressupostosVendaLiniesContentRow>().Where(row => row.RowState != DataRowState.Deleted && row.Id_PressupostVendaLinia == Linia.Id_PressupostVendaLinia)
                            .ToArray();

                        PressupostosVendaLiniesRow rowNovaLinia = _gestorPressupost.DataSet.PressupostosVendaLinies
                                       .NewPressupostosVendaLiniesRow();

                        // Copying ItemArray duplicates every column, including the original id, so
                        // the id is overwritten right after.
                        rowNovaLinia.ItemArray = rowLinia.ItemArray;

                        rowNovaLinia.Id_PressupostVendaLinia = i;

                        // The copy goes after the last position among the live lines of the
                        // current quote, so it appears at the end. Posicio is cast back to short.
                        var rowEspecial = (_gestorPressupost.DataSet.PressupostosVendaLinies.Cast<PressupostosVendaLiniesRow>().Where(lin => lin.RowState != DataRowState.Deleted && lin.Id_PressupostVenda == _gestorPressupost.FilaPressupost.Id_PressupostVenda)
                            .OrderByDescending(t => t.Posicio)).First();

                        rowNovaLinia.Posicio = (short)(rowEspecial.Posicio + 1);

                        _gestorPressupost.DataSet.PressupostosVendaLinies
                            .AddPressupostosVendaLiniesRow(rowNovaLinia);

                        // Each content row of the source line is duplicated with its own new
                        // negative id, found the same way as i. It is linked to the new line's id
                        // instead of the original one, after the new line has been added.
                        foreach (PressupostosVendaLiniesContentRow c in rowLiniaContent)
                        {
                            //Comptador de quina questà a valor negatiu

                            if (_gestorPressupost.DataSet.PressupostosVendaLiniesContent.Count(
                            m => m.RowState != DataRowState.Deleted && m.Id_PressupostosVendaLiniesContent < 0) > 0)
                                j = _gestorPressupost.DataSet.PressupostosVendaLiniesContent.Last(
                                    m => m.RowState != DataRowState.Deleted && m.Id_PressupostosVendaLiniesContent < 0).Id_PressupostosVendaLiniesContent - 1;
                            else
                                j = -1;

                            var rowContentNovaLinia = _gestorPressupost.DataSet.PressupostosVendaLiniesContent
                                       .NewPressupostosVendaLiniesContentRow();
                            rowContentNovaLinia.ItemArray = c.ItemArray;

                            // The copy then belongs to the new line, so the source line's content
                            // rows stay unchanged.
                            rowContentNovaLinia.Id_PressupostVendaLinia = rowNovaLinia.Id_PressupostVendaLinia;

                            rowContentNovaLinia.Id_PressupostosVendaLiniesContent = j;

                            _gestorPressupost.DataSet.PressupostosVendaLiniesContent
                                .AddPressupostosVendaLiniesContentRow(rowContentNovaLinia);
                        }
                    }
                }

                // Runs after all the selected lines have been copied.
                RefreshLiniesPressupost();
                ModificarEstat();
            }
        }
    }
}
