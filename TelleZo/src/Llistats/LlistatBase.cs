/*
 * Exports a Telerik grid to a file the user picks, through one shared instance that list screens
 * call. ExportToExcelAction shows a save dialog, opens the chosen file, and writes the grid with
 * column headers in UTF-8. Any exception from the dialog, the file or the export is caught and
 * shown in a notification dialog, so it never reaches the caller.
 */
namespace TelleZo.Llistats
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Text;

    using Microsoft.Win32;

    using System.Drawing.Printing;

    using System.Windows;
    using Telerik.Windows.Data;
    using Telerik.Windows.Controls;


    using System.Windows.Controls;

    public class LlistatBase
    {
        #region Variables

        /// <summary>
        /// Filled lazily by Instance. The public constructor still allows separate instances.
        /// </summary>
        private static LlistatBase _instance;

        #endregion Variables

        #region Constructor

        public LlistatBase()
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Created on first use and shared by every list screen.
        /// </summary>
        public static LlistatBase Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LlistatBase();
                return _instance;
            }
        }

        #endregion Properties

        #region Functions

        public void ExportToExcelAction(RadGridView RadGrid)
        {
            try
            {
                string extension = "xls";
                string fileType = "Excel";
                // The grid is written as HTML into a file with the .xls extension, and Excel opens
                // it.
                Telerik.Windows.Controls.ExportFormat formatInfo = Telerik.Windows.Controls.ExportFormat.Html;

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = extension;
                // With "xls" and "Excel" the filter becomes "Excel files (*.xls)|*.xls|All files
                // (*.*)|*.*".
                dlg.Filter = String.Format("{1} files (*.{0})|*.{0}|All files (*.*)|*.*", extension, fileType);
                // FilterIndex counts from 1, so the Excel entry is preselected.
                dlg.FilterIndex = 1;

                // ShowDialog returns a nullable bool. Cancelling gives false and nothing is
                // written.
                if (dlg.ShowDialog() == true)
                {
                    // OpenFile creates or truncates the chosen file. The using block closes it
                    // even when the export throws.
                    using (System.IO.Stream stream = dlg.OpenFile())
                    {
                        GridViewExportOptions options = new GridViewExportOptions();

                        // With no column filters the whole ItemsSource is exported. Otherwise
                        // Items, the filtered view, is exported, so the file holds what the user
                        // sees.
                        if (RadGrid.FilterDescriptors.Count == 0)
                            options.Items = RadGrid.ItemsSource as IEnumerable;
                        else
                            options.Items = RadGrid.Items;

                        options.Format = formatInfo;
                        options.ShowColumnHeaders = true;
                        options.Encoding = System.Text.Encoding.UTF8;
                        RadGrid.Export(stream, options);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception message becomes the notification text.
                TelleZo.Controls.Notificacio notificacio = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Error, e.Message, "Error Exportación", Application.Current.MainWindow, "");

                notificacio.ShowDialog();
                notificacio.Dispose();
            }
        }

        #endregion Functions
    }
}
