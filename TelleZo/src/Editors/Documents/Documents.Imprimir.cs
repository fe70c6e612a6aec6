/*
 * Handles the follow-up work of the Documents editor grid once the user acts on a document:
 * editing the Rebuts of the current invoice, rendering line drawings, opening a related document
 * and showing a print preview. ViewRebuts shows a modal dialog over the main window. When the
 * dialog returns it either rejects the Rebuts edits, or recomputes the invoice's EstatFactura from
 * the non-deleted payment rows and copies it into CmbEstatFactura without running that combo's
 * handler. The three Dibuixos methods deserialize each line's Imatge XML into a Modelo, paint it
 * on an off-screen canvas and store the PNG bytes in ImagenSource, or null that column when there
 * is nothing to draw. The double-click handler records the related document and starts the
 * background worker. ImprimirDocument may first ask for report options, then opens or reselects a
 * preview pane in RadPaneGroup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelleZo.Editors.Documents;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.Common.Utility;
using Sys.CoreGestor.XMLClasses;
using Telerik.Windows.Controls;
using System.IO;
using TelleZo.Resources.idiomas;
using TelleZo.Desing;
using System.Drawing.Imaging;
using Telerik.Windows.Controls.Docking;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        #region "Funcions privades"
        /// <summary>
        /// Shows the Rebuts dialog modally and then reconciles the invoice state. The dialog is
        /// built on _gestorFactura, and a cancelled dialog is undone by rejecting changes on that
        /// gestor's Rebuts and RebutsPagaments tables.
        /// </summary>
        private void ViewRebuts()
        {
            Editors.Documents.Rebuts _rebuts = new Editors.Documents.Rebuts(_gestorFactura);

            // The main window is disabled while the dialog is open and enabled again once it closes.
            Application.Current.MainWindow.IsEnabled = false;
            // Owner keeps the dialog above the main window, and with ShowInTaskbar false it gets
            // no taskbar entry of its own.
            _rebuts.Owner = Application.Current.MainWindow;
            _rebuts.ShowInTaskbar = false;
            _rebuts.RadPaneGroup = RadPaneGroup;
            _rebuts.ShowDialog();
            // ShowDialog blocks until the dialog closes. FormResult separates an accepted close
            // from a cancelled one, and only an accepted close with HasChanges leads to the state
            // being recomputed.
            if (_rebuts.FormResult)
            {
                if (_rebuts.HasChanges)
                {
                    this.ModificarEstat();
                    // Deleted rows are filtered out at every step, because their column values can
                    // no longer be read through the typed row. With no live payment at all, the
                    // state falls back to Cap in the outer else branch.
                    if (_gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where((rowPagament) => rowPagament.RowState != DataRowState.Deleted).Count() > 0)
                    {
                        var pagaments = _gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>()
                            .Where((rowPagament) => rowPagament.RowState != DataRowState.Deleted)
                            .ToArray();

                        var rebuts = _gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>()
                            .Where((rowRebut) => rowRebut.RowState != DataRowState.Deleted)
                            .ToArray();

                        // If there are live payments but no live Rebuts row, no payment can match
                        // a receipt, so this case also resets the state to Cap in the else branch.
                        if (pagaments.Length > 0 && rebuts.Length > 0)
                        {
                            // Joins payments to receipts on Id_Rebut and keeps only receipts whose
                            // Id_Document is the current document's, so payments tied to Rebuts of
                            // other documents do not count towards the total.
                            var query = pagaments.Join(rebuts, (rowPagament) => rowPagament.Id_Rebut, (rowRebut) => rowRebut.Id_Rebut,
                                    (rowPagament, rowRebut) => new { rowPagament, rowRebut })
                                .Where(a => a.rowPagament.RowState != DataRowState.Deleted && a.rowRebut.RowState != DataRowState.Deleted && a.rowRebut.Id_Document == _gestorFactura.FilaDocument.Id_Document)
                                .Select(a => a.rowPagament);

                            // Worked example: a document Import of 100 with matched payments of 40
                            // and 60 gives imPagat 100 and Pagada. A single payment of 40 gives
                            // ParcialmentPagada, and an empty join gives 0 and Cap. A negative
                            // total matches no branch and leaves EstatFactura unchanged.
                            decimal imPagat = query.Sum((pagament) => pagament.Import);

                            if (imPagat > decimal.Zero)
                            {
                                // Only an exact decimal match counts as fully paid. A total above
                                // Import, such as 120 against 100, also lands in
                                // ParcialmentPagada.
                                if (imPagat == _gestorFactura.FilaDocument.Import)
                                {
                                    _gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Pagada;
                                    // The handler is detached around the programmatic
                                    // SelectedValue change, so CmbEstatFactura_SelectionChanged
                                    // does not run for a value already written to FilaFactura. The
                                    // same pattern repeats in each branch below.
                                    CmbEstatFactura.SelectionChanged -= CmbEstatFactura_SelectionChanged;
                                    CmbEstatFactura.SelectedValue = (int)Constant.EnumAccions.EstatFactura.Pagada;
                                    CmbEstatFactura.SelectionChanged += CmbEstatFactura_SelectionChanged;
                                }
                                else
                                {
                                    _gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.ParcialmentPagada;
                                    CmbEstatFactura.SelectionChanged -= CmbEstatFactura_SelectionChanged;
                                    CmbEstatFactura.SelectedValue = (int)Constant.EnumAccions.EstatFactura.ParcialmentPagada;
                                    CmbEstatFactura.SelectionChanged += CmbEstatFactura_SelectionChanged;
                                }
                            }
                            else if(imPagat == decimal.Zero)
                            {
                                _gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                                CmbEstatFactura.SelectionChanged -= CmbEstatFactura_SelectionChanged;
                                CmbEstatFactura.SelectedValue = (int)Constant.EnumAccions.EstatFactura.Cap;
                                CmbEstatFactura.SelectionChanged += CmbEstatFactura_SelectionChanged;
                            }
                        }
                        else
                        {
                            _gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                            CmbEstatFactura.SelectionChanged -= CmbEstatFactura_SelectionChanged;
                            CmbEstatFactura.SelectedValue = (int)Constant.EnumAccions.EstatFactura.Cap;
                            CmbEstatFactura.SelectionChanged += CmbEstatFactura_SelectionChanged;
                        }
                    }
                    else
                    {
                        _gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                        CmbEstatFactura.SelectionChanged -= CmbEstatFactura_SelectionChanged;
                        CmbEstatFactura.SelectedValue = (int)Constant.EnumAccions.EstatFactura.Cap;
                        CmbEstatFactura.SelectionChanged += CmbEstatFactura_SelectionChanged;
                    }
                }
            }
            else
            {
                // RejectChanges rolls back every pending change in each table since its last
                // AcceptChanges, not only the changes made in this dialog.
                _gestorFactura.DataSet.Rebuts.RejectChanges();
                _gestorFactura.DataSet.RebutsPagaments.RejectChanges();
            }
            // The dialog is disposed and the main window re-enabled on both the accepted and the
            // cancelled path, after the state work is done.
            _rebuts.Dispose();
            Application.Current.MainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Builds a PNG preview for each live PressupostosVendaLinies row of _gestorPressupost from
        /// the Modelo serialized as XML in its Imatge column, and stores the bytes in ImagenSource.
        /// Rows without a drawable model get ImagenSource set to null.
        /// </summary>
        private void DibuixosPressupost()
        {
            TelleZo.Desing.Modelo _modelo = new TelleZo.Desing.Modelo();
            Canvas _canvasPressupost = new Canvas();
            // _gridPaint is a 260 by 260 frame holding the 200 by 200 drawing canvas at offset
            // 30,30. That leaves a 30-unit margin on every side of the rendered image.
            Canvas _gridPaint = new Canvas();
            _canvasPressupost.Height = 200;
            _canvasPressupost.Width = 200;
            _gridPaint.Height = 260;
            _gridPaint.Width = 260;
            Canvas.SetTop(_canvasPressupost, 30);
            Canvas.SetLeft(_canvasPressupost, 30);
            // Rows are copied into an array before the loop, so the row edits below do not run
            // against a live enumeration of the table.
            var rows = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>()
                        .Where((rowPressupost) => rowPressupost.RowState != DataRowState.Deleted).ToArray();
            foreach (DSDocuments.PressupostosVendaLiniesRow _rowPressupost in rows)
            {
                if (!_rowPressupost.IsImatgeNull())
                {
                    _rowPressupost.BeginEdit();

                    System.Xml.XmlDocument _xmlModel = new System.Xml.XmlDocument();
                    _xmlModel.LoadXml(_rowPressupost.Imatge.ToString());
                    // The XML root element is passed to the deserializer to rebuild the Modelo for
                    // this line. The Modelo variable is reused across loop iterations.
                    _modelo = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), _xmlModel.DocumentElement);

                    if (!_modelo.ImatgeNull)
                    {
                        double scalaX = 1;
                        double scalaY = 1;
                        // The size to fit defaults to Dimensiones. It switches to
                        // DimensionesImagen when the model contains an Imagen polygon, or an
                        // interior Vidrio polygon that carries an Imagen.
                        double x = _modelo.Dimensiones.X;
                        double y = _modelo.Dimensiones.Y;
                        if (_modelo.ContainsTipo(TipoPoligono.Imagen))
                        {
                            x = _modelo.DimensionesImagen.X;
                            y = _modelo.DimensionesImagen.Y;
                        }
                        if (_modelo.ContainsTipo(TipoPoligono.Vidrio))
                        {
                            Poligono _poligonVidre = _modelo.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                            if (_poligonVidre != null && _poligonVidre.Imagen != null)
                            {
                                x = _modelo.DimensionesImagen.X;
                                y = _modelo.DimensionesImagen.Y;
                            }
                        }
                        // One factor taken from the longer side keeps the aspect ratio and fits
                        // the drawing into the 200-unit canvas. For example, x 1200 and y 800 give
                        // 1200 / 200 = 6 on both axes, while x 900 and y 1500 give 7.5. Equal
                        // sides take the else branch.
                        if (y > x)
                        {
                            scalaY = y / _canvasPressupost.Height;
                            scalaX = scalaY;
                        }
                        else
                        {
                            scalaX = x / _canvasPressupost.Width;
                            scalaY = scalaX;
                        }
                        _modelo.ScalaX = scalaX;
                        _modelo.ScalaY = scalaY;
                        // ModelPainting draws onto the shared canvas passed by ref, using the
                        // ScalaX and ScalaY just set on the model.
                        TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                        _modelPaint.PaintModel();
                        // The canvas is attached to the frame only while rendering and removed
                        // right after. A WPF element can have only one parent, and the same canvas
                        // is added again for the next row.
                        _gridPaint.Children.Add(_canvasPressupost);
                        MemoryStream _ms = new System.IO.MemoryStream();

                        var pngBitmapEncoder = SysUtils.getPngImageFromControl(_gridPaint);
                        _gridPaint.Children.Remove(_canvasPressupost);

                        // The encoded PNG is written to memory, and GetBuffer hands the stream's
                        // internal array to ImagenSource.
                        pngBitmapEncoder.Save(_ms);
                        _rowPressupost.ImagenSource = _ms.GetBuffer();
                        _rowPressupost.EndEdit();
                    }
                    else
                    {
                        // A model flagged ImatgeNull has nothing to draw, so the shared canvas is
                        // cleared and ImagenSource is nulled.
                        _rowPressupost.BeginEdit();
                        TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                        _modelPaint.ClearModel();
                        _rowPressupost.SetImagenSourceNull();
                        _rowPressupost.EndEdit();
                    }
                }
                else
                {
                    // Rows with no Imatge at all get the same reset as models flagged ImatgeNull.
                    _rowPressupost.BeginEdit();
                    TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                    _modelPaint.ClearModel();
                    _rowPressupost.SetImagenSourceNull();
                    _rowPressupost.EndEdit();
                }
            }
        }

        /// <summary>
        /// Same rendering as DibuixosPressupost, applied to the live AlbaransVendaLinies rows of
        /// _gestorAlbara. Each line's Imatge XML becomes a scaled drawing on a 200-unit canvas
        /// inside a 260-unit frame, saved as PNG bytes in ImagenSource.
        /// </summary>
        private void DibuixosAlbara()
        {
            TelleZo.Desing.Modelo _modelo = new TelleZo.Desing.Modelo();
            Canvas _canvasPressupost = new Canvas();
            Canvas _gridPaint = new Canvas();
            _canvasPressupost.Height = 200;
            _canvasPressupost.Width = 200;
            _gridPaint.Height = 260;
            _gridPaint.Width = 260;
            Canvas.SetTop(_canvasPressupost, 30);
            Canvas.SetLeft(_canvasPressupost, 30);
            // Deleted rows are skipped because their values cannot be read, and the array is built
            // before any row is edited.
            var rows = _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                        .Where((rowAlbarans) => rowAlbarans.RowState != DataRowState.Deleted).ToArray();
            foreach (DSDocuments.AlbaransVendaLiniesRow _rowAlbara in rows)
            {
                if (!_rowAlbara.IsImatgeNull())
                {
                    _rowAlbara.BeginEdit();

                    System.Xml.XmlDocument _xmlModel = new System.Xml.XmlDocument();
                    _xmlModel.LoadXml(_rowAlbara.Imatge.ToString());
                    _modelo = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), _xmlModel.DocumentElement);

                    if (!_modelo.ImatgeNull)
                    {
                        double scalaX = 1;
                        double scalaY = 1;
                        // The size to fit comes from Dimensiones, or from DimensionesImagen when
                        // an Imagen polygon or an interior Vidrio polygon with an Imagen is
                        // present.
                        double x = _modelo.Dimensiones.X;
                        double y = _modelo.Dimensiones.Y;
                        if (_modelo.ContainsTipo(TipoPoligono.Imagen))
                        {
                            x = _modelo.DimensionesImagen.X;
                            y = _modelo.DimensionesImagen.Y;
                        }
                        if (_modelo.ContainsTipo(TipoPoligono.Vidrio))
                        {
                            Poligono _poligonVidre = _modelo.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                            if (_poligonVidre != null && _poligonVidre.Imagen != null)
                            {
                                x = _modelo.DimensionesImagen.X;
                                y = _modelo.DimensionesImagen.Y;
                            }
                        }
                        // Uniform factor from the longer side over 200, for example y 1000 and x
                        // 400 give 5 on both axes.
                        if (y > x)
                        {
                            scalaY = y / _canvasPressupost.Height;
                            scalaX = scalaY;
                        }
                        else
                        {
                            scalaX = x / _canvasPressupost.Width;
                            scalaY = scalaX;
                        }
                        _modelo.ScalaX = scalaX;
                        _modelo.ScalaY = scalaY;
                        TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                        _modelPaint.PaintModel();
                        // The canvas is added only for the capture and removed again, so it can be
                        // reused for the next line.
                        _gridPaint.Children.Add(_canvasPressupost);
                        MemoryStream _ms = new System.IO.MemoryStream();
                        var pngBitmapEncoder = SysUtils.getPngImageFromControl(_gridPaint);
                        _gridPaint.Children.Remove(_canvasPressupost);
                        pngBitmapEncoder.Save(_ms);
                        _rowAlbara.ImagenSource = _ms.GetBuffer();
                        _rowAlbara.EndEdit();
                    }
                    else
                    {
                        // A model marked ImatgeNull clears the canvas and nulls ImagenSource
                        // instead of producing an image.
                        _rowAlbara.BeginEdit();
                        TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                        _modelPaint.ClearModel();
                        _rowAlbara.SetImagenSourceNull();
                        _rowAlbara.EndEdit();
                    }
                }
                else
                {
                    _rowAlbara.BeginEdit();
                    TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                    _modelPaint.ClearModel();
                    _rowAlbara.SetImagenSourceNull();
                    _rowAlbara.EndEdit();
                }
            }
        }

        /// <summary>
        /// Same rendering again, for the live FacturesVendaLinies rows of _gestorFactura, so
        /// invoice lines also carry PNG previews in ImagenSource.
        /// </summary>
        private void DibuixosFactura()
        {
            TelleZo.Desing.Modelo _modelo = new TelleZo.Desing.Modelo();
            Canvas _canvasPressupost = new Canvas();
            Canvas _gridPaint = new Canvas();
            _canvasPressupost.Height = 200;
            _canvasPressupost.Width = 200;
            _gridPaint.Height = 260;
            _gridPaint.Width = 260;
            Canvas.SetTop(_canvasPressupost, 30);
            Canvas.SetLeft(_canvasPressupost, 30);
            var rows = _gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>()
                        .Where((rowFactures) => rowFactures.RowState != DataRowState.Deleted).ToArray();
            // Each live invoice line is handled on its own, and a line without Imatge ends with
            // ImagenSource null.
            foreach (DSDocuments.FacturesVendaLiniesRow _rowFactura in rows)
            {
                if (!_rowFactura.IsImatgeNull())
                {
                    _rowFactura.BeginEdit();
                    System.Xml.XmlDocument _xmlModel = new System.Xml.XmlDocument();
                    _xmlModel.LoadXml(_rowFactura.Imatge.ToString());
                    _modelo = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), _xmlModel.DocumentElement);

                    if (!_modelo.ImatgeNull)
                    {
                        double scalaX = 1;
                        double scalaY = 1;
                        double x = _modelo.Dimensiones.X;
                        double y = _modelo.Dimensiones.Y;
                        if (_modelo.ContainsTipo(TipoPoligono.Imagen))
                        {
                            x = _modelo.DimensionesImagen.X;
                            y = _modelo.DimensionesImagen.Y;
                        }
                        if (_modelo.ContainsTipo(TipoPoligono.Vidrio))
                        {
                            Poligono _poligonVidre = _modelo.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                            if (_poligonVidre != null && _poligonVidre.Imagen != null)
                            {
                                x = _modelo.DimensionesImagen.X;
                                y = _modelo.DimensionesImagen.Y;
                            }
                        }
                        // Example: x 600 and y 600 take the else branch, giving 600 / 200 = 3 for
                        // both axes.
                        if (y > x)
                        {
                            scalaY = y / _canvasPressupost.Height;
                            scalaX = scalaY;
                        }
                        else
                        {
                            scalaX = x / _canvasPressupost.Width;
                            scalaY = scalaX;
                        }
                        _modelo.ScalaX = scalaX;
                        _modelo.ScalaY = scalaY;
                        TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                        _modelPaint.PaintModel();
                        // The canvas is attached for the PNG capture and detached right after, as
                        // in the other two methods.
                        _gridPaint.Children.Add(_canvasPressupost);
                        MemoryStream _ms = new System.IO.MemoryStream();
                        var pngBitmapEncoder = SysUtils.getPngImageFromControl(_gridPaint);
                        _gridPaint.Children.Remove(_canvasPressupost);
                        pngBitmapEncoder.Save(_ms);
                        _rowFactura.ImagenSource = _ms.GetBuffer();
                        _rowFactura.EndEdit();
                    }
                    else
                    {
                        _rowFactura.BeginEdit();
                        TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                        _modelPaint.ClearModel();
                        _rowFactura.SetImagenSourceNull();
                        _rowFactura.EndEdit();
                    }
                }
                else
                {
                    _rowFactura.BeginEdit();
                    TelleZo.Desing.ModelPainting _modelPaint = new ModelPainting(ref _canvasPressupost, _modelo);
                    _modelPaint.ClearModel();
                    _rowFactura.SetImagenSourceNull();
                    _rowFactura.EndEdit();
                }
            }
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Opens the document named by a double-clicked tree item by recording it as the related
        /// document and handing the load to the background worker.
        /// </summary>
        private void item_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Document _gestor = new Document();
            // The item's Header text is taken as the document number to look up, and only a Loaded
            // result leads to any further step.
            _gestor.fillDocumentByNumeroDocument(((RadTreeViewItem)sender).Header.ToString());
            if (_gestor.Loaded)
            {
                _idDocumentRelacionat = _gestor.FilaDocument.Id_Document;
                _idNumeracioRelacionat = _gestor.FilaDocument.Id_Numeracio;
                // A Pressupost source is stored as type 2 instead of its own value. Every other
                // type is kept as read.
                if (_gestor.FilaDocument.TipusDocument == (int)Document.TipusDocument.Pressupost)
                    _tipusDocumentRelacionat = 2;
                else
                    _tipusDocumentRelacionat = _gestor.FilaDocument.TipusDocument;
                _numeroDocumentRelacionat = ((RadTreeViewItem)sender).Header.ToString();
                // The related-document fields are written before the busy check. A double-click
                // while the worker is busy still overwrites them but starts no load.
                if (!_backgroundWorker.IsBusy)
                {
                    this.busyIndicator.BusyContent = idiomas.cargando_documento + ((RadTreeViewItem)sender).Header.ToString() + "...";
                    this.busyIndicator.IsBusy = true;
                    // _arguments is set before RunWorkerAsync, while no run is in progress, and
                    // names the task for this run.
                    this._arguments = "LoadDocument";
                    this._backgroundWorker.RunWorkerAsync();
                }
            }
        }
        #endregion

        #region "Funcions publiques"

        /// <summary>
        /// Opens a print preview pane for the current document, or brings an already open one to
        /// the front.
        /// </summary>
        private void ImprimirDocument()
        {
            // Defaults used when no options dialog is shown: the selection is valid, with images
            // and data, and not valued.
            Boolean _seleccioValida = true;
            Boolean _amb_imatges = true;
            Boolean _amb_dades = true;
            Boolean _valorats = false;
            // Only the Presupostos and Albaras types ask the user for report options. The main
            // window is disabled while that dialog is open.
            if (TipusDocument == (int)Document.TipusDocument.Presupostos || TipusDocument == (int)Document.TipusDocument.Albaras)
            {
                TelleZo.Reports.Editors.SeleccioReport _seleccioReport = new TelleZo.Reports.Editors.SeleccioReport((Document.TipusDocument)TipusDocument);
                _seleccioReport.Owner = Application.Current.MainWindow;
                Application.Current.MainWindow.IsEnabled = false;
                _seleccioReport.ShowDialog();
                _seleccioValida = _seleccioReport.FormResult;
                _amb_imatges = _seleccioReport.AmbImatges;
                _valorats = _seleccioReport.Valorat;
                _amb_dades = _seleccioReport.AmbDades;
                // The main window is re-enabled and the dialog disposed whether or not it was
                // accepted. A cancelled dialog leaves _seleccioValida false, and no pane is
                // opened.
                Application.Current.MainWindow.IsEnabled = true;
                _seleccioReport.Dispose();
            }

            if (_seleccioValida)
            {
                int _result = 0;
                string _keyPane = "Vista_impresion";
                string _titol = idiomas.Report_Header_VistaImpresion;
                // The pane key gets the document's Id_Document as a suffix and the title gets its
                // NumeroDocument, so Id_Document 57 gives Vista_impresion_57. A type outside these
                // four cases keeps the bare key.
                switch (_tipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupostos:
                        _keyPane += "_" + _gestorPressupost.FilaDocument.Id_Document;
                        _titol += " " + _gestorPressupost.FilaDocument.NumeroDocument;
                        break;
                    case (int)Document.TipusDocument.Albarans:
                        _keyPane += "_" + _gestorAlbara.FilaDocument.Id_Document;
                        _titol += " " + _gestorAlbara.FilaDocument.NumeroDocument;
                        break;
                    case (int)Document.TipusDocument.Factures:
                        _keyPane += "_" + _gestorFactura.FilaDocument.Id_Document;
                        _titol += " " + _gestorFactura.FilaDocument.NumeroDocument;
                        break;
                    // Comandes read their id and number from _gestorPressupost.
                    case (int)Document.TipusDocument.Comandes:
                        _keyPane += "_" + _gestorPressupost.FilaDocument.Id_Document;
                        _titol += " " + _gestorPressupost.FilaDocument.NumeroDocument;
                        break;
                }
                // BuscarDocument looks the key up in RadPaneGroup. A result of zero or less opens
                // a new pane, and any other result is used as the index of the pane to select.
                _result = Functions.BuscarDocument(RadPaneGroup, _keyPane);
                if (_result <= 0)
                {
                    RadDocumentPane _newPane = new RadDocumentPane();
                    // The report gets all three gestors plus the chosen options, and replaces
                    // whatever _report held before.
                    _report = new TelleZo.Reports.Documents.ReportDocument(this.Id_Document, _tipusDocument, true, _amb_imatges, _valorats, _gestorPressupost, _gestorAlbara, _gestorFactura, _amb_dades);
                    _report._radPaneGroup = RadPaneGroup;
                    _newPane.CanFloat = false;
                    _newPane.CanUserPin = false;
                    _newPane.Header = _titol;
                    // The pane's Name is set to the same key that was passed to BuscarDocument
                    // above.
                    _newPane.Name = _keyPane;
                    _newPane.Content = this._report;
                    RadPaneGroup.AddItem(_newPane, DockPosition.Center);
                }
                else
                {
                    RadPaneGroup.SelectedItem = RadPaneGroup.Items[_result];
                }
            }
        }
        #endregion
    }
}
