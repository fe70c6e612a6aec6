/* Aquesta classe realitza els càlculs dels totals segons els descomptes, retencions i IVA que tenen els documents
 * També calcula el total amb descompte comercial, preu net, percentatge pel comptable, etc.
 */

using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL.Documents;

namespace TelleZo.Editors.Documents
{
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    public partial class Documents
    {
        /// <summary>
        /// Recomputes the delivery-note totals from its lines and discount fields and writes them
        /// to FilaDocument and the labels. The chained discounts start from ImportBase. When
        /// modificaPreuModificat is true, ImportBaseModificat is overwritten. Otherwise
        /// TxtImportBase keeps priority.
        /// </summary>
        private void RefreshBaseAlbara(bool modificaPreuModificat)
        {
            // The flag's value on entry is kept so it can be restored further down, after the
            // temporary clear-and-set around writing TxtImportBase.
            Boolean carregatAnt = _carregat;

            #region valors
            decimal lliurat;
            decimal desc1 = 0;
            decimal desc2 = 0;
            decimal desc3 = 0;
            decimal descAdi;
            decimal totalDesc;
            decimal ret = 0;
            decimal iva = 0;
	        decimal impTotal;
	        impTotal = 0;
            #endregion

            //Calculem el preu brut
            #region CalculDelTotalBrut
            //
            //  calculem la importacio del document a modificar 
            //
            lliurat = _gestorAlbara.DataSet.AlbaransVendaLinies
                .Cast<DSDocuments.AlbaransVendaLiniesRow>()
                .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                .Sum(m => m.ImportUnitari * m.Quantitat);
            // The gross amount is the sum of unit price times quantity. Rows in the Deleted state
            // are skipped because reading their current values throws, and lines with a null
            // ImportLinia are left out, so every sum in this method covers the same set of lines.
            LbImportBase.Text = lliurat.ToString("c");
            #endregion

            /*
            //Descomptes
            //
            //  calculem la importació de descomptes del document m
            //
            */
            decimal auxPrimerImportBase = lliurat;

            // For each line this takes the gross minus ImportLinia, which is the reduction already
            // applied inside the lines. For example, a unit price of 10 with quantity 3 and an
            // ImportLinia of 27 adds 3 here.
            lliurat = _gestorAlbara.DataSet.AlbaransVendaLinies
                .Cast<DSDocuments.AlbaransVendaLiniesRow>()
                .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                .Sum(m => m.ImportUnitari * m.Quantitat - m.ImportLinia);
            LbImportDescuentos2.Text = lliurat.ToString("c");
            // The guard avoids dividing by a zero gross. In that case LbDescuentos2 keeps whatever
            // text it had before.
            if (auxPrimerImportBase != 0)
                LbDescuentos2.Text = idiomas.descuentos + " (" + (lliurat / auxPrimerImportBase).ToString("p") + ")";

            // With no line-level reduction the gross equals the net line sum, so the gross and
            // line-discount rows are hidden as redundant. Any non-zero difference, including a
            // negative one, shows them.
            if (lliurat == 0)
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

            // The net line sum becomes ImportBase, the starting point of the four chained header
            // discounts that follow.
            lliurat = _gestorAlbara.DataSet.AlbaransVendaLinies
                .Cast<DSDocuments.AlbaransVendaLiniesRow>()
                .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                .Sum(m => m.ImportLinia);
            LbImportBase4.Text = lliurat.ToString("c");

            // Asignem el total del import del document (centèssimes, descomptes i impostos no inclosos)
            _gestorAlbara.FilaDocument.ImportBase = lliurat;

            // Tan sols es verán modificades quan autoModificaPreuModificat sigui true o hi hagi un descompte definit per l'usuari
            // Ho farà amb el preu modificat, per tant, ha d'agafar el import del document no el modificat.
            // La resta del calculs aprofitaran l'import del document.
            if (modificaPreuModificat)
                impTotal = Math.Round(_gestorAlbara.FilaDocument.ImportBase, 2);
            else
                impTotal = Math.Round(_gestorAlbara.FilaDocument.ImportBase, 2);

            //desc1
            if (TxtDescompte1.Value != null)
                desc1 = impTotal * Convert.ToDecimal(TxtDescompte1.Value);

            // Each discount rate is multiplied directly, so 0.10 means 10%, and it applies to the
            // base left after the previous steps. For example, a base of 100 with desc1 = 0.10
            // leaves 90, then desc2 = 0.05 takes 4.50 and leaves 85.50. Only the subtracted amount
            // is rounded to cents.
            impTotal -= Math.Round(desc1, 2, MidpointRounding.AwayFromZero);
            LbImportBase1.Content = impTotal.ToString("c");
            // The label shows the unrounded discount, while the running base has already had the
            // rounded one taken off, so the two can differ by a fraction of a cent.
            LbImportDescompte1.Content = desc1.ToString("c");

            //desc2
            if (TxtDescompte2.Value != null)
                desc2 = impTotal * Convert.ToDecimal(TxtDescompte2.Value);

            impTotal -= Math.Round(desc2, 2, MidpointRounding.AwayFromZero);
            LbImportBase2.Content = impTotal.ToString("c");
            LbImportDescompte2.Content = desc2.ToString("c");

            //desc3
            if (TxtDescompte3.Value != null)
                desc3 = impTotal * Convert.ToDecimal(TxtDescompte3.Value);

            // An empty third box leaves desc3 at 0, so this step subtracts nothing and the running
            // base is shown unchanged.
            impTotal -= Math.Round(desc3, 2, MidpointRounding.AwayFromZero);
            LbImportBase3.Content = impTotal.ToString("c");
            LbImportDescompte3.Content = desc3.ToString("c");

            //desc4
            if (TxtDescompteA.Value != null)
                descAdi = impTotal * Convert.ToDecimal(TxtDescompteA.Value);
            else
                descAdi = 0;

            // Unlike desc1 to desc3, descAdi has no initial value, so it is set explicitly to 0
            // when the box is empty.
            impTotal -= Math.Round(descAdi, 2, MidpointRounding.AwayFromZero);
            LbImportBaseA.Content = impTotal.ToString("c");
            LbImportDescompteA.Content = descAdi.ToString("c");

            // Total dels descomptes
            if (_gestorAlbara.FilaDocument.ImportBase != 0)
                auxPrimerImportBase = (desc1 + desc2 + desc3 + descAdi) / _gestorAlbara.FilaDocument.ImportBase;

            LbDescuentos.Text = idiomas.descuentos + " (" + auxPrimerImportBase.ToString("p") + ")";
            LbImportDescuentos.Text = (desc1 + desc2 + desc3 + descAdi).ToString("c");
            // totalDesc rounds the sum of the unrounded discounts once. This can differ by a cent
            // from the total of the per-step rounded amounts subtracted above.
            totalDesc = Math.Round(desc1 + desc2 + desc3 + descAdi, 2, MidpointRounding.AwayFromZero);

            // Actualitzem el base modificat
            if (modificaPreuModificat)
            {
                // In this branch the modified base is always rebuilt from ImportBase minus
                // totalDesc, which replaces any value typed in TxtImportBase.
                _gestorAlbara.FilaDocument.ImportBaseModificat = Math.Round(_gestorAlbara.FilaDocument.ImportBase - totalDesc, 2);
                // _carregat is false only while TxtImportBase is written and is then set to true.
                // The entry value is restored later, so code reading the flag sees the document as
                // not loaded only during this assignment.
                _carregat = false;
                TxtImportBase.Value = _gestorAlbara.FilaDocument.ImportBaseModificat;
                _carregat = true;
            }
            else
            {
                // Without the overwrite, a value present in TxtImportBase is taken as the modified
                // base. Only an empty box falls back to the chained result, rounded away from
                // zero.
                if (TxtImportBase.Value != null)
                    _gestorAlbara.FilaDocument.ImportBaseModificat = Convert.ToDecimal(TxtImportBase.Value);
                else
                    _gestorAlbara.FilaDocument.ImportBaseModificat = Math.Round(impTotal, 2, MidpointRounding.AwayFromZero);
            }

            // From here on impTotal is the modified base, so the tax, withholding and final total
            // below are all computed from it and not from the chained result.
            impTotal = _gestorAlbara.FilaDocument.ImportBaseModificat;

            // Càlcul del descompte net pel descompte comercial en %
            decimal pgaux;
            // pgaux is the extra reduction implied by the modified base against the base after
            // discounts. For example, ImportBase 100, totalDesc 14.50 and a modified base of 80
            // give 1 - 80 / 85.50 ≈ 0.0643. If the divisor is 0, pgaux is 0.
            if (_gestorAlbara.FilaDocument.ImportBase - totalDesc != 0)
            {
                if (_gestorAlbara.FilaDocument.ImportBase != 0)
                    pgaux = 1 - _gestorAlbara.FilaDocument.ImportBaseModificat / (_gestorAlbara.FilaDocument.ImportBase - totalDesc);
                else
                    pgaux = 0;
            }
            else
                pgaux = 0;

            LbNet.Text = idiomas.desc_neto + " (" + pgaux.ToString("p") + ")";

            // Restores the flag saved at entry, so a call made while _carregat was false leaves it
            // false.
            _carregat = carregatAnt;

            // Càlcul dels imports de l'IVA i de la retenció
            if (!_gestorAlbara.FilaAlbaran.IsId_TipusIvaNull())
            {
                // The tax type is looked up by the Id_TipusIva of FilaAlbaran, and its Percentatge
                // is used as a fraction in the lines below.
                var gIva = new TipusIva();
                gIva.fillTipusIva(_gestorAlbara.FilaAlbaran.Id_TipusIva);
                LbIva18.Text = idiomas.impuestos + " (" + gIva.FilaTipusIva.Percentatge.ToString("p") + ")";
                // Tax is taken on impTotal, which holds ImportBaseModificat here, as in the
                // invoice path.
                LbImportIva18.Text = (impTotal * gIva.FilaTipusIva.Percentatge).ToString("c");
                // The tax amount is rounded to cents before being stored and before being added
                // into the total, while the label above shows it unrounded.
                iva = Math.Round(impTotal * gIva.FilaTipusIva.Percentatge, 2);
                _gestorAlbara.FilaDocument.ImportIVA = Math.Round(iva, 2);
            }
            else
                // Si no es troba TipusIva deixem el camp a zero
                LbImportIva18.Text = int.Parse("0").ToString("c");

            // The else pairs with the inner if. An empty box runs neither branch, so ret stays 0
            // and Retencio keeps its previous value. A rate of 0 or below hides the rows and
            // stores that rate.
            if (TxtRetencio.Value != null)
            if (Convert.ToDecimal(TxtRetencio.Value) > 0)
            {
                LbRet.Visibility = Visibility.Visible;
                LbImportRetencio.Visibility = Visibility.Visible;
                LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                _gestorAlbara.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                ret = impTotal * _gestorAlbara.FilaDocument.Retencio;
                LbImportRetencio.Text = ret.ToString("c");
            }
            else
            {
                LbRet.Visibility = Visibility.Collapsed;
                LbImportRetencio.Visibility = Visibility.Collapsed;
                LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                _gestorAlbara.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                ret = impTotal * _gestorAlbara.FilaDocument.Retencio;
                LbImportRetencio.Text = ret.ToString("c");
            }

            // The stored withholding is rounded to cents, while the ret used in the total below is
            // not.
            _gestorAlbara.FilaDocument.ImportRetencio = Math.Round(ret, 2);

            // Total is base minus withholding plus tax, rounded once. For example, a base of 80
            // with tax of 16.80 and withholding of 12 gives 84.80. The label shows the same sum
            // unrounded.
            _gestorAlbara.FilaDocument.Import = Math.Round(impTotal - ret + iva, 2);
            LbImportTotal.Text = (impTotal - ret + iva).ToString("c");
        }
        
        /// <summary>
        /// Performs the same calculation for an invoice, reading FacturesVendaLinies and
        /// FilaFactura, with a few differences. The final base is always written back into
        /// TxtImportBase. _carregat is not saved and is left true. The tax is added unrounded
        /// before the final rounding. An empty withholding box sets Retencio to 0.
        /// </summary>
        private void RefreshTotalFactura(bool modificaPreuModificat)
        {
            #region valors
            decimal facturat;
            decimal desc1 = 0;
            decimal desc2 = 0;
            decimal desc3 = 0;
            decimal descA = 0;
            decimal totalDesc;
            decimal iva = 0;
            decimal impRet = 0;
            decimal impTotal;
            decimal anteriorImportBase;
            #endregion

            //Calculem el preu brut
            #region CalculDelTotalBrut
            //
            //  calculem la importacio del document a modificar 
            //
            facturat = _gestorFactura.DataSet.FacturesVendaLinies
                .Cast<DSDocuments.FacturesVendaLiniesRow>()
                .Where(rowfac => rowfac.RowState != DataRowState.Deleted && !rowfac.IsImportLiniaNull())
                .Sum(m => m.ImportUnitari * m.Quantitat);
            LbImportBase.Text = facturat.ToString("c");
            #endregion

            /*
            //Descomptes
            //
            //  calculem la importació de descomptes del document m
            //
            */
            decimal auxPrimerImportBase = facturat;

            // As in the delivery-note path, this sums the per-line gross minus ImportLinia,
            // skipping deleted lines and lines with a null ImportLinia.
            facturat = _gestorFactura.DataSet.FacturesVendaLinies
                .Cast<DSDocuments.FacturesVendaLiniesRow>()
                .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                .Sum(m => m.ImportUnitari * m.Quantitat - m.ImportLinia);
            LbImportDescuentos2.Text = facturat.ToString("c");
            if (auxPrimerImportBase != 0)
                LbDescuentos2.Text = idiomas.descuentos + " (" + (facturat / auxPrimerImportBase).ToString("p") + ")";

            // The gross and line-discount rows are shown only when the line-level reduction is not
            // zero.
            if (facturat == 0)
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

            // The net line sum is stored as ImportBase and also seeds the running base used for
            // the chained discounts.
            facturat = _gestorFactura.DataSet.FacturesVendaLinies
                .Cast<DSDocuments.FacturesVendaLiniesRow>()
                .Where(rowalb => rowalb.RowState != DataRowState.Deleted && !rowalb.IsImportLiniaNull())
                .Sum(m => m.ImportLinia);
            LbImportBase4.Text = facturat.ToString("c");

            // Asignem el total del import del document (centèssimes, descomptes i impostos no inclosos)
            _gestorFactura.FilaDocument.ImportBase = facturat;

            // anteriorImportBase holds the base after each discount step, with each subtracted
            // amount rounded to cents. For example, 200 with desc1 = 0.10 leaves 180.
            anteriorImportBase = facturat;

            if (TxtDescompte1.Value != null)
                desc1 = anteriorImportBase * Convert.ToDecimal(TxtDescompte1.Value);

            anteriorImportBase -= Math.Round(desc1, 2, MidpointRounding.AwayFromZero);
            LbImportBase1.Content = anteriorImportBase.ToString("c");
            LbImportDescompte1.Content = desc1.ToString("c");

            if (TxtDescompte2.Value != null)
                desc2 = anteriorImportBase * Convert.ToDecimal(TxtDescompte2.Value);

            anteriorImportBase -= Math.Round(desc2, 2, MidpointRounding.AwayFromZero);
            LbImportBase2.Content = anteriorImportBase.ToString("c");
            LbImportDescompte2.Content = desc2.ToString("c");

            if (TxtDescompte3.Value != null)
                desc3 = anteriorImportBase * Convert.ToDecimal(TxtDescompte3.Value);

            anteriorImportBase -= Math.Round(desc3, 2, MidpointRounding.AwayFromZero);
            LbImportBase3.Content = anteriorImportBase.ToString("c");
            LbImportDescompte3.Content = desc3.ToString("c");

            if (TxtDescompteA.Value != null)
                descA = anteriorImportBase * Convert.ToDecimal(TxtDescompteA.Value);

            // After this step anteriorImportBase is the fully discounted base. It is used below
            // only when TxtImportBase is empty and the overwrite is off.
            anteriorImportBase -= Math.Round(descA, 2, MidpointRounding.AwayFromZero);
            LbImportBaseA.Content = anteriorImportBase.ToString("c");
            LbImportDescompteA.Content = descA.ToString("c");

            // Total dels descomptes
            if (_gestorFactura.FilaDocument.ImportBase != 0)
                auxPrimerImportBase = (desc1 + desc2 + desc3 + descA) / _gestorFactura.FilaDocument.ImportBase;

            LbDescuentos.Text = idiomas.descuentos + " (" + auxPrimerImportBase.ToString("p") + ")";
            LbImportDescuentos.Text = (desc1 + desc2 + desc3 + descA).ToString("c");
            totalDesc = Math.Round(desc1 + desc2 + desc3 + descA, 2, MidpointRounding.AwayFromZero);

            // Actualitzem el base modificat
            if (modificaPreuModificat)
            {
                // The modified base becomes ImportBase minus the single-rounded totalDesc, and the
                // box is refreshed to match.
                _gestorFactura.FilaDocument.ImportBaseModificat = Math.Round(_gestorFactura.FilaDocument.ImportBase - totalDesc, 2);
                _carregat = false;
                TxtImportBase.Value = _gestorFactura.FilaDocument.ImportBaseModificat;
                _carregat = true;
            } 
            else
            {
                // A typed TxtImportBase value takes priority over the chained result when the
                // overwrite is off.
                if (TxtImportBase.Value != null)
                    _gestorFactura.FilaDocument.ImportBaseModificat = Convert.ToDecimal(TxtImportBase.Value);
                else
                    _gestorFactura.FilaDocument.ImportBaseModificat = Math.Round(anteriorImportBase, 2, MidpointRounding.AwayFromZero);
            }

            impTotal = _gestorFactura.FilaDocument.ImportBaseModificat;

            // Càlcul del descompte net pel descompte comercial en %
            decimal pgaux;
            // pgaux compares the modified base with the base after discounts. For example, 180
            // after discounts and a modified base of 171 give 1 - 171 / 180 = 0.05.
            if (_gestorFactura.FilaDocument.ImportBase - totalDesc != 0)
            {
                if (_gestorFactura.FilaDocument.ImportBase != 0)
                    pgaux = 1 - _gestorFactura.FilaDocument.ImportBaseModificat / (_gestorFactura.FilaDocument.ImportBase - totalDesc);
                else
                    pgaux = 0;
            }
            else
                pgaux = 0;

            LbNet.Text = idiomas.desc_neto + " (" + pgaux.ToString("p") + ")";
            
            // The rounded modified base is written back into TxtImportBase on every call, even
            // when it was just read from that box. _carregat is left true afterwards, whatever it
            // was on entry.
            _carregat = false;
            TxtImportBase.Value = Math.Round(impTotal, 2);
            _carregat = true;

            // Càlcul dels imports de l'IVA i de la retenció
            if (!_gestorFactura.FilaFactura.IsId_TipusIvaNull())
            {
                var gIva = new TipusIva();
                // The invoice's tax type comes from FilaFactura.Id_TipusIva.
                gIva.fillTipusIva(_gestorFactura.FilaFactura.Id_TipusIva);
                LbIva18.Text = idiomas.impuestos + " (" + gIva.FilaTipusIva.Percentatge.ToString("p") + ")";
                LbImportIva18.Text = (impTotal * gIva.FilaTipusIva.Percentatge).ToString("c");
                // Unlike the delivery-note path, iva is kept unrounded here. Only ImportIVA is
                // rounded, and the unrounded value feeds the total.
                iva = impTotal * gIva.FilaTipusIva.Percentatge;
                _gestorFactura.FilaDocument.ImportIVA = Math.Round(iva, 2);
            }
            else
                // Si no es troba TipusIva deixem el camp a zero
                LbImportIva18.Text = int.Parse("0").ToString("c");

            // The first else pairs with the inner if, the second with the outer one. A value of
            // zero or below hides the withholding rows and an empty field leaves them as they are.
            // In both cases impRet stays 0 and Retencio takes the box's rate, 0 when empty.
            if (TxtRetencio.Value != null)
            if (Convert.ToDecimal(TxtRetencio.Value) > 0)
            {
                LbRet.Visibility = Visibility.Visible;
                LbImportRetencio.Visibility = Visibility.Visible;
                LbRet.Text = idiomas.retencion + " (" + Convert.ToDecimal(TxtRetencio.Value).ToString("p") + ")";
                _gestorFactura.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
                impRet = impTotal * _gestorFactura.FilaDocument.Retencio;
                LbImportRetencio.Text = impRet.ToString("c");
            }
            else
            {
                LbRet.Visibility = Visibility.Collapsed;
                LbImportRetencio.Visibility = Visibility.Collapsed;
                _gestorFactura.FilaDocument.Retencio = Convert.ToDecimal(TxtRetencio.Value);
            }
            else _gestorFactura.FilaDocument.Retencio = 0;

            // The withholding is stored rounded to cents. It is 0 whenever the positive-rate
            // branch did not run.
            _gestorFactura.FilaDocument.ImportRetencio = Math.Round(impRet, 2);

            // The total is rounded once, after adding the unrounded tax. For example, a base of
            // 171 with tax at 0.21 (35.91) and withholding at 0.15 (25.65) gives 181.26.
            _gestorFactura.FilaDocument.Import = Math.Round(impTotal - impRet + iva, 2);
            LbImportTotal.Text = (impTotal - impRet + iva).ToString("c");
        }
   }
}
