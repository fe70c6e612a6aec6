/*
 * Lists the files stored for one object, identified by an id and an object type, and lets the user
 * upload, open and delete them. Loading, uploading and deleting all run on one BackgroundWorker.
 * Each job first sets the _arguments string, which DoWork and RunWorkerCompleted both read to
 * decide what to do. When a job ends, the completion handler binds the grid again to the gestor's
 * DataSet and hides the busy indicator. Opening a file copies its bytes to the Internet cache
 * folder and starts it with the program associated with its type.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Markup;
using System.ComponentModel;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.DAL.StoredFiles;
using System.Diagnostics;

namespace TelleZo.Editors.StoredFiles
{
    /// <summary>
    /// Lógica de interacción para StoredFiles.xaml
    /// </summary>
    /// 
    public partial class StoredFiles : Window, IDisposable
    {
        #region Propietat

        /// <summary>
        /// Shared by the worker thread and the UI thread: the worker fills or changes its DataSet,
        /// and the completion handler binds the grid to it.
        /// </summary>
        private StoredFile _gestor = new StoredFile();
        /// <summary>
        /// Set on the UI thread from the grid selection. The Deleting job reads its Id_File on the
        /// worker thread.
        /// </summary>
        private DSStoredFiles.StoredFilesRow _filaStoredFile = null;
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        private Boolean _saved = false;
        /// <summary>
        /// Kept as a field because the upload job reads FileName and SafeFileName after the click
        /// handler has returned.
        /// </summary>
        private OpenFileDialog _dlg = new OpenFileDialog();
        private Boolean disposed = false;

        /// <summary>
        /// These two values select the object whose files are shown. Every fill call and
        /// CreateNewMainObject receive them.
        /// </summary>
        private long _idObjetoAlmacenamiento;
        private StoredFile.eTipoObjeto _idTipoObjeto;
        #endregion

        #region Constructor
        /// <summary>
        /// RefrescarFiles needs busyIndicator, so it must come after InitializeComponent. The first
        /// load starts while the window is being built.
        /// </summary>
        public StoredFiles(long idObjetoAlmacenamiento, StoredFile.eTipoObjeto tipoObjeto)
        {
            _idObjetoAlmacenamiento = idObjetoAlmacenamiento;
            _idTipoObjeto = tipoObjeto;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            InitializeComponent();
            RefrescarFiles();

        }

        /// <summary>
        /// Holds "Loading", "Uploading" or "Deleting". It is written before RunWorkerAsync, and
        /// only when the worker is idle, so it cannot change while a job runs.
        /// </summary>
        private string _arguments;

        #endregion
        #region Carregar DataSet / BackgroundWorker
        /// <summary>
        /// If a job is already running, the refresh is skipped without any message.
        /// </summary>
        private void RefrescarFiles()
        {
            if (_backgroundWorker.IsBusy != true)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_fichero;

                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. Every message box is therefore marshalled through
        /// Dispatcher.Invoke, and the worker waits until the user dismisses it.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {



            if (_arguments == "Loading")
            {
                _gestor.fillStoredFiles(_idObjetoAlmacenamiento, _idTipoObjeto);
            }
            if (_arguments == "Uploading")
            {
                //Obrir l‘arxiu desde el dlg.FIleName
                if (_gestor.CreateNewMainObject(_idObjetoAlmacenamiento, _idTipoObjeto))
                {
                    // Any exception in here deletes the new row and shows a message. That covers
                    // opening or reading the file and also the Save and the fill.
                    try
                    {
                        //Assegurar-se que l'arxiu no sigui mes gran que 2Mb
                        FileStream fs;
                        fs = new FileStream(_dlg.FileName, FileMode.Open, FileAccess.Read);
                        // Limit is 2 MB: 2 × 1024 × 1024 = 2,097,152 bytes. A larger file is
                        // closed and rejected, and its new row is dropped.
                        if (fs.Length <= 2097152) //2Mb = 2.097.152Bytes
                        {
                            byte[] _file = new byte[fs.Length];
                            // The cast to int cannot overflow, because the length is at most
                            // 2,097,152 at this point.
                            fs.Read(_file, 0, (int)fs.Length);
                            fs.Close();

                            // SafeFileName is only the name and extension, without a directory, so
                            // no local path is stored.
                            _gestor.FilaStoredFile.FileName = _dlg.SafeFileName;
                            _gestor.FilaStoredFile.SavedFile = _file;

                            //Migrar de nou el DataSet per tal de visualitzar els canvis efectuats (afegir fila)
                            if (_gestor.Save())
                                _gestor.fillStoredFiles(_idObjetoAlmacenamiento, _idTipoObjeto);
                            else
                                Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_storedfiles_1, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand)));
                        }
                        else
                        {
                            fs.Close();
                            _gestor.FilaStoredFile.Delete();
                            Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_storedfiles_2, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand)));
                        }
                    }
                    catch
                    {
                        _gestor.FilaStoredFile.Delete();
                        Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_storedfiles_3, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand)));
                    }
                }
            }
            if (_arguments == "Deleting")
            {
                // Only if the delete succeeds is the change saved and the list read again.
                // Otherwise only a message is shown.
                if (_gestor.DeleteStoredFile(_filaStoredFile.Id_File))
                {
                    _saved = _gestor.Save();
                    _gestor.fillStoredFiles(_idObjetoAlmacenamiento, _idTipoObjeto);
                }
                else
                    Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_storedfiles_4)));
            }
        }
        /// <summary>
        /// Runs on the UI thread, so it can touch the grid and the busy indicator directly.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Every job binds the grid again: the upload and the delete ran with it unbound, and the
            // table is read again after them.
            if ((_arguments == "Loading") || (_arguments == "Uploading") || (_arguments == "Deleting"))
            {
                //Ompliment del Grid
                RadGridFiles.ItemsSource = _gestor.DataSet.StoredFiles;
                RadGridFiles.Rebind();
            }
            // The indicator is cleared after every job, including one that failed.
            busyIndicator.IsBusy = false;

        }
        #endregion
        #region Event Buttons
        private void BtnAfegirFile_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens before the busy check, so a file picked while another job is
            // running is ignored.
            if (_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (_backgroundWorker.IsBusy != true)
                {
                    _arguments = "Uploading";
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.subiendo_fichero;

                    busyIndicator.IsBusy = true;
                    RadGridFiles.ItemsSource = null; // the worker changes the table: it is bound again when it ends
                    _backgroundWorker.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Writes the stored bytes into the Internet cache folder under the stored name and opens
        /// the file. A file with the same name that is already there is overwritten.
        /// </summary>
        private void BtnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            //Assegurar-se que hi han Rows i que s'ha seleccionat alguna
            if ((RadGridFiles.Items.Count > 0) && (RadGridFiles.SelectedItem != null))
            {

                _filaStoredFile = (DSStoredFiles.StoredFilesRow)RadGridFiles.SelectedItem;
                //Cridar Process start que obri l'arxiu corresponent amb el fitxer seleccionat
                String _folder = Path.GetFullPath(System.Environment.GetFolderPath(Environment.SpecialFolder.InternetCache));
                // Removes any directory part of the stored name. For example, "docs\a.pdf" becomes
                // "a.pdf".
                String _fileName = Path.GetFileName(_filaStoredFile.FileName);
                if (String.IsNullOrEmpty(_fileName) || _fileName == "." || _fileName == "..")
                    return;
                String _filePath = Path.GetFullPath(Path.Combine(_folder, _fileName));
                // Continues only if the resolved path lies directly in the cache folder, compared
                // case-insensitively with trailing separators removed. For example, a folder of
                // "C:\X\" and a path of "C:\X\a.pdf" both give "C:\X".
                if (!String.Equals(Path.GetDirectoryName(_filePath), _folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                    return;
                File.WriteAllBytes(_filePath, _filaStoredFile.SavedFile);
                Process.Start(_filePath);
            }
        }

        /// <summary>
        /// Asks for confirmation, then runs the Deleting job on the selected row.
        /// </summary>
        private void BtnEliminarFile_Click(object sender, RoutedEventArgs e)
        {
            //Assegurar-se que hi han Rows i que s'ha seleccionat alguna
            if ((RadGridFiles.Items.Count > 0) && (RadGridFiles.SelectedItem != null))
            {
                if (System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_storedfiles_5, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    _filaStoredFile = (DSStoredFiles.StoredFilesRow)RadGridFiles.SelectedItem;
                    if (_filaStoredFile != null)
                    {
                        //Generar un work i ejecutar el metode que esborri i actualitzi la BBDD 
                        if (_backgroundWorker.IsBusy != true)
                        {
                            _arguments = "Deleting";
                            busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.eliminando_fichero;

                            busyIndicator.IsBusy = true;
                            RadGridFiles.ItemsSource = null; // the worker changes the table: it is bound again when it ends
                            _backgroundWorker.RunWorkerAsync();
                        }
                    }
                }
            }
        }

        private void BtnSalir_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// A double-click does the same as the open button, with the same selection checks.
        /// </summary>
        private void RadGridFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnOpenFile_Click(sender, e);
        }

        #region Disposer
        /// <summary>
        /// Releases the resources, then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.Collect();
        }

        /// <summary>
        /// After the first call, disposed is true and any later call does nothing. The gestor,
        /// worker and dialog are released only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (_gestor != null)
                        _gestor.Dispose();
                    if (_filaStoredFile != null)
                        _filaStoredFile = null;
                    if (_backgroundWorker != null)
                        _backgroundWorker.Dispose();
                    if (_dlg != null)
                        _dlg.Dispose();
                }

            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Any left-button press on the window surface starts dragging the window.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

    }

}
