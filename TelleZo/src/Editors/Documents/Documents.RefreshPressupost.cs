/*
 * Recalculates and shows the totals of the budget and delivery-note documents open in the editor,
 * using the two partial-class methods below. Each method sums the non-deleted lines that have a
 * line amount, applies up to four cascading header discounts, then derives net discount, tax,
 * withholding and the final total. Results go both to on-screen labels and to the document row
 * held by the matching manager object. While they write the base amount box, both methods clear
 * the shared _carregat flag.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Editors.Documents
{
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    public partial class Documents
    {
        #region Metodes

        /// <summary>
        /// Fills the budget totals panel and writes ImportBase, ImportBaseModificat, ImportIVA,
        /// Retencio, ImportRetencio and Import on the document row. When modificaPreuModificat is
        /// true the modified base is rebuilt from the discounts. When it is false the header
        /// discounts start from the stored modified base, and the box's value becomes the new
        /// modified base.
        /// </summary>
        private void RefreshBasePressupost(Boolean modificaPreuModificat)
        {
            //Guardem el valor de la variable _carregat per a saber si s'ha de emplenar el descompte final
            Boolean a = _carregat;
            Decimal importBrut = 0;		    //Import brut
            Decimal impDescTot = 0;			//Importe total del descontat de las files
            Decimal impDesc = 0;			//Importe del descontat de las files
            Decimal import5 = 0;			//Import 5% del descontat
            Decimal import7 = 0;			//Import 7% del descontat
            Decimal import9 = 0;			//Import 9% del descontat
            Decimal importA = 0;			//Import a% del descontat
            Decimal impIva18 = 0;			//Import del IVA
            Decimal importRetencio = 0;	    //Import de la retencio

            //Base Imponible
            impDescTot = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>()
                                         .Where(rowpres => rowpres.RowState != DataRowState.Deleted &&
                                                             !rowpres.IsImportLiniaNull())
                                         .Sum(m => m.ImportUnitari*m.Quantitat);
            // Gross amount, unit price times quantity. Lines with a null line amount are left out
            // of this and every later sum, so all three sums use the same set of rows.
            LbImportBase.Text = impDescTot.ToString("c");
            importBrut = impDescTot;

            // Line-level discounts are what each line loses from gross to its stored line amount,
            // e.g. price 10, quantity 3, line amount 27 gives 3.
            impDesc = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>()
                                      .Where(rowpres => rowpres.RowState != DataRowState.Deleted &&
                                                          !rowpres.IsImportLiniaNull())
                                      .Sum(m => m.ImportUnitari*m.Quantitat - m.ImportLinia);
            LbImportDescuentos2.Text = impDesc.ToString("c");
            // Guarded so an empty or zero-gross document gives no division by zero; the percentage
            // label then keeps its previous text. E.g. 3 / 30 shows 10%.
            if (importBrut != 0)
                LbDescuentos2.Text = idiomas.descuentos + " (" + ((impDesc) / importBrut).ToString("p") + ")";
            // With no line discounts, the gross and line-discount rows are hidden, since they
            // would equal the net base.
            if (impDesc == 0)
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

            // Net base after line discounts, the sum of the stored line amounts; this is the
            // ImportBase of the document.
            impDescTot = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>()
                                         .Where(rowpres => rowpres.RowState != DataRowState.Deleted &&
                                                             !rowpres.IsImportLiniaNull())
                                         .Sum(m => m.ImportLinia);
            LbImportBase4.Text = impDescTot.ToString("c");

            _gestorPressupost.FilaDocument.ImportBase = Math.Round(impDescTot, 2);
            // The choice of starting base matters. Without recalculation, the cascade runs on the
            // stored ImportBaseModificat, so a base typed by hand is kept as the starting point.
            if (!modificaPreuModificat)
                impDescTot = Math.Round(_gestorPressupost.FilaDocument.ImportBaseModificat, 2);
            else
                impDescTot = Math.Round(impDescTot, 2);

            //Descompte1
            if (TxtDescompte1.Value != null)
                import5 = impDescTot*Convert.ToDecimal(TxtDescompte1.Value);
            // Each discount applies to the base left by the previous one, and only its rounded
            // value is taken off. E.g. 1000 with 10% leaves 900, then 5% takes 45 and leaves 855.
            // The label below shows the unrounded discount.
            impDescTot = impDescTot - Math.Round(import5, 2, MidpointRounding.AwayFromZero);
            LbImportBase1.Content = impDescTot.ToString("c");
            LbImportDescompte1.Content = import5.ToString("c");

            //Descompte2
            if (TxtDescompte2.Value != null)
                import7 = impDescTot*Convert.ToDecimal(TxtDescompte2.Value);
            impDescTot = impDescTot - Math.Round(import7, 2, MidpointRounding.AwayFromZero);
            LbImportBase2.Content = impDescTot.ToString("c");
            LbImportDescompte2.Content = import7.ToString("c");

            //Descompte3
            if (TxtDescompte3.Value != null)
                import9 = impDescTot*Convert.ToDecimal(TxtDescompte3.Value);
            impDescTot = impDescTot - Math.Round(import9, 2, MidpointRounding.AwayFromZero);
            LbImportBase3.Content = impDescTot.ToString("c");
            LbImportDescompte3.Content = import9.ToString("c");

            //Descompte4
            if (TxtDescompteA.Value != null)
                importA = impDescTot*Convert.ToDecimal(TxtDescompteA.Value);
            impDescTot = impDescTot - Math.Round(importA, 2, MidpointRounding.AwayFromZero);
            LbImportBaseA.Content = impDescTot.ToString("c");
            LbImportDescompteA.Content = importA.ToString("c");

            //Percentatge descompte
            if (_gestorPressupost.FilaDocument.ImportBase != 0)
                importBrut = (import5 + import7 + import9 + importA)/_gestorPressupost.FilaDocument.ImportBase;

            LbDescuentos.Text = idiomas.descuentos + " (" + importBrut.ToString("p") + ")";
            LbImportDescuentos.Text = (import5 + import7 + import9 + importA).ToString("c");
            // From here importBrut holds the rounded sum of the header discounts, which the
            // modified base and net percentage below rely on.
            importBrut = Math.Round(import5 + import7 + import9 + importA, 2, MidpointRounding.AwayFromZero);

            // Recalculation mode: modified base = ImportBase minus the discounts, and the result
            // is pushed into the base box. _carregat is false during the assignment and true right
            // after it.
            if (modificaPreuModificat)
            {
                _gestorPressupost.FilaDocument.ImportBaseModificat =
                    Math.Round(_gestorPressupost.FilaDocument.ImportBase - importBrut, 2);
                _carregat = false;
                TxtImportBase.Value = _gestorPressupost.FilaDocument.ImportBaseModificat;
                _carregat = true;
            }
            else
            {
                // The box wins when it has a value. Otherwise the base left after the four
                // discounts is stored.
                if (TxtImportBase.Value != null)
                    _gestorPressupost.FilaDocument.ImportBaseModificat = Convert.ToDecimal(TxtImportBase.Value);
                else
                    _gestorPressupost.FilaDocument.ImportBaseModificat = Math.Round(impDescTot, 2, MidpointRounding.AwayFromZero);
            }

            Decimal lnet = 0;

            // Net discount compares the modified base with the discounted base. E.g. base 1000,
            // discounts 145, modified 800 gives 1 - 800/855, about 6.43%. A zero denominator
            // leaves it at 0.
            if ((_gestorPressupost.FilaDocument.ImportBase - importBrut) != 0)
            {
                if (_gestorPressupost.FilaDocument.ImportBase != 0)
                    lnet = (1) - (_gestorPressupost.FilaDocument.ImportBaseModificat/
                             ((_gestorPressupost.FilaDocument.ImportBase - importBrut)));
            }
            else lnet = 0;
            LbNet.Text = idiomas.desc_neto + " (" + lnet.ToString("p") + ")";

            // Restores the flag saved on entry, replacing the true set in the recalculation
            // branch.
            _carregat = a;

            // Tax is charged on impDescTot, the base after the four discounts, not on the modified
            // base. With no tax type, impIva18 stays 0 and ImportIVA on the row is not changed.
            if (!_gestorPressupost.FilaPressupost.IsId_TipusIvaNull())
            {
                TipusIva gestor = new TipusIva();
                gestor.fillTipusIva(_gestorPressupost.FilaPressupost.Id_TipusIva);

                LbIva18.Text = idiomas.impuestos + " (" + gestor.FilaTipusIva.Percentatge.ToString("p") + ")";
                LbImportIva18.Text = (impDescTot*gestor.FilaTipusIva.Percentatge).ToString("c");
                impIva18 = impDescTot*gestor.FilaTipusIva.Percentatge;
                _gestorPressupost.FilaDocument.ImportIVA = Math.Round(impIva18, 2);
            }
            else LbImportIva18.Text = int.Parse("0").ToString("c");

            // An empty withholding box leaves importRetencio at 0 and does not change the
            // withholding labels' visibility or Retencio on the row.
            if (TxtRetencio.Value != null)
            {
                if (Convert.ToDecimal(TxtRetencio.Value) > 0)
                {
                    LbRet.Visibility = Visibility.Visible;
                    LbImportRetencio.Visibility = Visibility.Visible;
                    LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                    _gestorPressupost.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                    importRetencio = impDescTot*_gestorPressupost.FilaDocument.Retencio;
                    LbImportRetencio.Text = importRetencio.ToString("c");
                }
                else
                {
                    // With a zero or negative rate the labels are hidden and no withholding is
                    // applied; the line just above is overwritten by this one.
                    LbRet.Visibility = Visibility.Collapsed;
                    LbImportRetencio.Visibility = Visibility.Collapsed;
                    LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                    importRetencio = impDescTot*_gestorPressupost.FilaDocument.Retencio;

                    importRetencio = 0;
                    LbImportRetencio.Text = importRetencio.ToString("c");
                }
            }

            // Total = base minus withholding plus tax, rounded to two decimals for the row. The
            // label shows the unrounded sum.
            _gestorPressupost.FilaDocument.ImportRetencio = Math.Round(importRetencio, 2);
            _gestorPressupost.FilaDocument.Import = Math.Round((impDescTot - importRetencio) + impIva18, 2);
            LbImportTotal.Text = ((impDescTot - importRetencio) + impIva18).ToString("c");
        }

        /// <summary>
        /// Same calculation as the budget method, for the delivery note. ImportBase is stored
        /// unrounded, and the cascade always starts from the net line sum. Tax and withholding
        /// apply to the modified base, which is written back into the box on every call.
        /// </summary>
        private void RefreshTotalAlbara(Boolean modificaPreuModificat)
        {
            Decimal importBrut = 0;		    //Import brut
            Decimal impDescTot = 0;			//Importe total del descontat de las files
            Decimal impDesc = 0;			//Importe del descontat de las files
            Decimal import5 = 0;			//Import 5% del descontat
            Decimal import7 = 0;			//Import 7% del descontat
            Decimal import9 = 0;			//Import 9% del descontat
            Decimal importA = 0;			//Import a% del descontat
            Decimal impIva18 = 0;			//Import del IVA
            Decimal importRetencio = 0;	    //Import de la retencio

            //Base Imponible
            impDescTot = _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                                      .Where(rowalb => rowalb.RowState != DataRowState.Deleted &&
                                                          !rowalb.IsImportLiniaNull())
                                      .Sum(m => m.ImportUnitari*m.Quantitat);
            // Gross over non-deleted lines with a line amount, unit price times quantity.
            LbImportBase.Text = impDescTot.ToString("c");
            importBrut = impDescTot;

            // Line discounts, gross minus stored line amount per line.
            impDesc = _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                                   .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                                   .Sum(m => m.ImportUnitari*m.Quantitat - m.ImportLinia);
            LbImportDescuentos2.Text = impDesc.ToString("c");
            // Skipped on zero gross to avoid dividing by zero.
            if (importBrut != 0)
                LbDescuentos2.Text = idiomas.descuentos + " (" + ((impDesc) / importBrut).ToString("p") + ")";
            if (impDesc == 0)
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

            // Net base is the sum of line amounts, stored on the row without rounding.
            impDescTot = _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                                      .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                                      .Sum(m => m.ImportLinia);
            LbImportBase4.Text = impDescTot.ToString("c");

            _gestorAlbara.FilaDocument.ImportBase = impDescTot;
            // impDesc is reused from here as the running base for the four cascading discounts.
            impDesc = impDescTot;

            //Descontats
            //Descompte1
            if (TxtDescompte1.Value != null)
                import5 = impDesc*Convert.ToDecimal(TxtDescompte1.Value);
            // Only the rounded discount is subtracted, e.g. 1000 at 10% leaves 900. The label
            // shows the unrounded amount.
            impDesc = impDesc - Math.Round(import5, 2, MidpointRounding.AwayFromZero);
            LbImportBase1.Content = impDesc.ToString("c");
            LbImportDescompte1.Content = import5.ToString("c");

            //Descompte2
            if (TxtDescompte2.Value != null)
                import7 = impDesc*Convert.ToDecimal(TxtDescompte2.Value);
            impDesc = impDesc - Math.Round(import7, 2, MidpointRounding.AwayFromZero);
            LbImportBase2.Content = impDesc.ToString("c");
            LbImportDescompte2.Content = import7.ToString("c");

            //Descompte3
            if (TxtDescompte3.Value != null)
                import9 = impDesc*Convert.ToDecimal(TxtDescompte3.Value);
            impDesc = impDesc - Math.Round(import9, 2, MidpointRounding.AwayFromZero);
            LbImportBase3.Content = impDesc.ToString("c");
            LbImportDescompte3.Content = import9.ToString("c");

            //Descompte4
            if (TxtDescompteA.Value != null)
                importA = impDesc*Convert.ToDecimal(TxtDescompteA.Value);
            impDesc = impDesc - Math.Round(importA, 2, MidpointRounding.AwayFromZero);
            LbImportBaseA.Content = impDesc.ToString("c");
            LbImportDescompteA.Content = importA.ToString("c");

            //Percentatge descompte
            if (_gestorAlbara.FilaDocument.ImportBase != 0)
                importBrut = (import5 + import7 + import9 + importA)/_gestorAlbara.FilaDocument.ImportBase;

            LbDescuentos.Text = idiomas.descuentos + " (" + importBrut.ToString("p") + ")";

            LbImportDescuentos.Text = (import5 + import7 + import9 + importA).ToString("c");
            // importBrut now holds the rounded total header discount used by the modified base and
            // net percentage.
            importBrut = Math.Round(import5 + import7 + import9 + importA, 2, MidpointRounding.AwayFromZero);

            // Recalculation sets modified base = ImportBase minus discounts and shows it with
            // _carregat cleared. Otherwise the box value, or the running base when the box is
            // empty, is taken.
            if (modificaPreuModificat)
            {
                _gestorAlbara.FilaDocument.ImportBaseModificat =
                    Math.Round(_gestorAlbara.FilaDocument.ImportBase - importBrut, 2);
                _carregat = false;
                TxtImportBase.Value = _gestorAlbara.FilaDocument.ImportBaseModificat;
                _carregat = true;
            }
            else
            {
                if (TxtImportBase.Value != null)
                    _gestorAlbara.FilaDocument.ImportBaseModificat = Convert.ToDecimal(TxtImportBase.Value);
                else
                    _gestorAlbara.FilaDocument.ImportBaseModificat = Math.Round(impDesc, 2, MidpointRounding.AwayFromZero);
            }

            Decimal lnet = 0;

            // Net discount, e.g. 1 - 800/855 ≈ 6.43%. It stays 0 when ImportBase minus discounts
            // is zero.
            if ((_gestorAlbara.FilaDocument.ImportBase - importBrut) != 0)
            {
                if (_gestorAlbara.FilaDocument.ImportBase != 0)
                    lnet = (1) - (_gestorAlbara.FilaDocument.ImportBaseModificat/((_gestorAlbara.FilaDocument.ImportBase - importBrut)));
            }
            else lnet = 0;
            LbNet.Text = idiomas.desc_neto + " (" + lnet.ToString("p") + ")";

            // From here impDesc is the modified base, so tax, withholding and total are all
            // computed on it. The box is refreshed with its rounded value while _carregat is
            // false, and the flag is left true afterwards.
            impDesc = _gestorAlbara.FilaDocument.ImportBaseModificat;
            _carregat = false;
            TxtImportBase.Value = Math.Round(impDesc, 2);
            _carregat = true;
            if (!_gestorAlbara.FilaAlbaran.IsId_TipusIvaNull())
            {
                TipusIva gestor = new TipusIva();
                gestor.fillTipusIva(_gestorAlbara.FilaAlbaran.Id_TipusIva);

                LbIva18.Text = idiomas.impuestos + " (" + gestor.FilaTipusIva.Percentatge.ToString("p") + ")";
                LbImportIva18.Text = (impDesc*gestor.FilaTipusIva.Percentatge).ToString("c");
                // Tax is rounded before it enters the total, while the label above shows the
                // unrounded product.
                impIva18 = Math.Round(impDesc*gestor.FilaTipusIva.Percentatge, 2);
                _gestorAlbara.FilaDocument.ImportIVA = Math.Round(impIva18, 2);
            }
            else LbImportIva18.Text = int.Parse("0").ToString("c");

            // A positive rate shows the rows and charges withholding on the modified base. An
            // empty box stores a rate of 0 on the row.
            if (TxtRetencio.Value != null)
            {
                if (Convert.ToDecimal(TxtRetencio.Value) > 0)
                {
                    LbRet.Visibility = Visibility.Visible;
                    LbImportRetencio.Visibility = Visibility.Visible;
                    LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                    _gestorAlbara.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                    importRetencio = impDesc*_gestorAlbara.FilaDocument.Retencio;
                    LbImportRetencio.Text = importRetencio.ToString("c");
                }
                else
                {
                    // A zero or negative rate hides the rows and leaves importRetencio at 0.
                    // Retencio on the row takes the box's rate; an empty box stores 0 below.
                    LbRet.Visibility = Visibility.Collapsed;
                    LbImportRetencio.Visibility = Visibility.Collapsed;
                    _gestorAlbara.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                }
            }
            else _gestorAlbara.FilaDocument.Retencio = 0;

            // Import is modified base minus withholding plus the rounded tax, rounded again to two
            // decimals. The label shows it unrounded.
            _gestorAlbara.FilaDocument.ImportRetencio = Math.Round(importRetencio, 2);
            _gestorAlbara.FilaDocument.Import = Math.Round((impDesc - importRetencio) + impIva18, 2);
            LbImportTotal.Text = ((impDesc - importRetencio) + impIva18).ToString("c");
        }

        #endregion Metodes
    }
}
