/*
 * Static helpers for a WPF client using Telerik docking. Several of them find, retitle, rename or
 * close RadDocumentPane tabs in a RadPaneGroup by comparing each pane's Name with a search name
 * stripped of spaces, and BuscarDocument's index feeds TancarDocument and InicialitzarAgenda.
 * Others convert ARGB hex text to a Color, move images to and from byte arrays, round numeric text
 * and strip accents. FunctionsMimezo opens the budget wizard modally and shows a copy of a
 * scheduler in its own pane; the static schORIGINAL links InicialitzarAgenda to
 * Scheduler_Unloaded, which restores the original from CalendarManager. Private helpers evaluate
 * an arithmetic string left to right.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Imaging;
using System.Windows.Media;

using System.IO;
using System.Data.SqlTypes;
using Sys.CoreGestor.BLL.Documents;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.Documents;

namespace TelleZo
{
    /// <summary>
    /// Every member is static, so callers pass the pane group or value on each call.
    /// </summary>
    public class Functions
    {
        /// <summary>
        /// Sets the Header of the first pane whose Name equals NomDocument with spaces removed;
        /// later panes with the same name are untouched. A null group does nothing, and no match
        /// leaves every header unchanged.
        /// </summary>
        public static void CambiarHeaderDocument(Telerik.Windows.Controls.RadPaneGroup RadPane, string NomDocument, string newHeader)
        {
            Telerik.Windows.Controls.RadDocumentPane r = new Telerik.Windows.Controls.RadDocumentPane();
            int i = -1; 
            if ((RadPane != null))
            {
                // The foreach casts every item to RadDocumentPane, so the group must hold only
                // document panes or an InvalidCastException is thrown; the methods below use the
                // same loop.
                foreach (Telerik.Windows.Controls.RadDocumentPane docpane in RadPane.Items)
                {
                    r = docpane;
                    i++;
                    if (r.Name == NomDocument.Replace(" ", ""))
                    {
                        r.Header = newHeader;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the zero-based position of the first pane whose Name equals Nom without spaces,
        /// e.g. 1 for "Agenda" in panes [Inici, Agenda]. A pane that is not found, or a null group,
        /// also yields 0, the same as a match on the first pane, so callers that must tell these
        /// apart check Items[0].Name themselves, as InicialitzarAgenda does.
        /// </summary>
        public static int BuscarDocument(Telerik.Windows.Controls.RadPaneGroup RadPane, string Nom)
        {
            Telerik.Windows.Controls.RadDocumentPane r = new Telerik.Windows.Controls.RadDocumentPane();
            int i = -1; 
            if ((RadPane != null))
            {
                foreach (Telerik.Windows.Controls.RadDocumentPane docpane in RadPane.Items)
                {
                    r = docpane;
                    i++;
                    if (r.Name == Nom.Replace(" ", ""))
                    {
                        return  i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Removes the first pane named Nom (spaces ignored), then selects the pane named NomBuscar
        /// and focuses the group. If NomBuscar is not found, BuscarDocument returns 0 and the first
        /// remaining pane is selected.
        /// </summary>
        public static void TancarDocument(Telerik.Windows.Controls.RadPaneGroup RadPane, string Nom, string NomBuscar)
        {
            Telerik.Windows.Controls.RadDocumentPane r = new Telerik.Windows.Controls.RadDocumentPane();
            int i = -1; 
            if ((RadPane != null))
            {
                foreach (Telerik.Windows.Controls.RadDocumentPane docpane in RadPane.Items)
                {
                    r = docpane;
                    i++;
                    if (r.Name == Nom.Replace(" ", ""))
                    {
                        RadPane.Items.Remove( r);
                        // Stops at the first match, so only one pane is removed and the loop does
                        // not go on over a collection it has just changed.
                        break;
                    }
                }
                // Runs even when Nom matched nothing, so every call with a non-null group moves
                // the selection to NomBuscar.
                RadPane.SelectedIndex = BuscarDocument(RadPane, NomBuscar);
                RadPane.Focus();
            }
        }

        /// <summary>
        /// Gives the first pane matching Nom (spaces ignored) a new Name and Header. NomNou is
        /// stored as given, while the lookups in this class strip spaces from the name they search
        /// for, so a NomNou containing spaces will not be matched by them later.
        /// </summary>
        public static void CambiarDocument(Telerik.Windows.Controls.RadPaneGroup RadPane, string Nom, string NomNou, string Header)
        {
            Telerik.Windows.Controls.RadDocumentPane r = new Telerik.Windows.Controls.RadDocumentPane();
            int i = -1;
            if ((RadPane != null))
            {
                foreach (Telerik.Windows.Controls.RadDocumentPane docpane in RadPane.Items)
                {
                    r = docpane;
                    i++;
                    if (r.Name == Nom.Replace(" ", ""))
                    {
                        r.Name = NomNou;
                        r.Header = Header;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Works like CambiarDocument, but a pane already named NomNou also matches, so repeating
        /// the call after a rename updates that pane's Header instead of finding nothing. The first
        /// pane matching either name wins.
        /// </summary>
        public static void CanviarNomPestanya(Telerik.Windows.Controls.RadPaneGroup RadPane, string Nom, string NomNou, string Header)
        {
            Telerik.Windows.Controls.RadDocumentPane r = new Telerik.Windows.Controls.RadDocumentPane();
            int i = -1;
            if ((RadPane != null))
            {
                foreach (Telerik.Windows.Controls.RadDocumentPane docpane in RadPane.Items)
                {
                    r = docpane;
                    i++;
                    if ((r.Name == Nom.Replace(" ", "")) || (r.Name == NomNou.Replace(" ", "")))
                     {
                        r.Name = NomNou;
                        r.Header = Header;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses eight hex digits in AARRGGBB order, with or without a leading '#': "#FF336699"
        /// gives A=255, R=51, G=102, B=153. Null or empty text returns the default Color, with all
        /// four channels 0. Characters after the eighth digit are ignored.
        /// </summary>
        public static Color ConvertHexToColor(String hexColor)
        {
            Color rgbColor = new Color();
            if (!String.IsNullOrEmpty(hexColor))
            {
                Byte R = 0; Byte G = 0; Byte B = 0; Byte A = 0;

                if (hexColor.StartsWith("#"))
                {
                    hexColor = hexColor.Substring(1, 8);
                }

                // Two hex digits are at most FF, so the parsed int always fits Convert.ToByte. A
                // non-hex pair throws FormatException from Int32.Parse, and fewer than eight
                // digits, with or without '#', throws ArgumentOutOfRangeException from Substring.
                A = System.Convert.ToByte(Int32.Parse(hexColor.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
                R = System.Convert.ToByte(Int32.Parse(hexColor.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
                G = System.Convert.ToByte(Int32.Parse(hexColor.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
                B = System.Convert.ToByte(Int32.Parse(hexColor.Substring(6, 2), System.Globalization.NumberStyles.AllowHexSpecifier));

                rgbColor = Color.FromArgb(A, R, G, B);
            }
            return rgbColor;
        }

        /// <summary>
        /// Reads the file at RutaImatge into a byte array. A null or empty path returns null, and
        /// any failure, such as a file that does not exist or cannot be accessed, is shown in a
        /// message box and also returns null.
        /// </summary>
        public static Byte[] Image2Bytes(string RutaImatge)
        {
            if (String.IsNullOrEmpty(RutaImatge))
                return null;
            else
            {
                try
                {
                    FileStream logoStream = new FileStream(RutaImatge, FileMode.Open, FileAccess.Read);
                    // The array has one slot more than the file; Read fills the first Length
                    // bytes, so the last byte stays 0.
                    Byte[] BytesOut = new Byte[logoStream.Length + 1];
                    logoStream.Read(BytesOut, 0, (int)logoStream.Length);
                    logoStream.Close();
                    return BytesOut;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Error Functions: Image2Bytes", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return null;
                }
            }
        }
        /// <summary>
        /// Encodes the bitmap as JPEG whatever its source format, so the bytes are a new lossy
        /// encoding, not the original file. A null bitmap returns null, and an encoding error shows
        /// a message box and returns null.
        /// </summary>
        public static byte[] Image2Bytes(System.Drawing.Bitmap Imatge)
        {
            if (Imatge == null)
                return null;
            else
            {
                try
                {
                    MemoryStream logoStream = new MemoryStream();
                    Imatge.Save(logoStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    // ToArray copies only the bytes written, so this result has no trailing
                    // padding byte.
                    Byte[] BytesOut = logoStream.ToArray();
                    return BytesOut;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Error Functions: Image2Bytes", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the bytes behind a BitmapImage: from its StreamSource when one is set, otherwise by
        /// reading the file its absolute UriSource points to. An empty stream or a relative
        /// UriSource gives null, and any exception, including one raised when UriSource is null, is
        /// shown in a message box and gives null.
        /// </summary>
        public static byte[] Image2Bytes(System.Windows.Media.Imaging.BitmapImage Imatge)
        {
            if (Imatge == null)
                return null;
            else
            {
                try
                {
                    System.IO.Stream logoStream = Imatge.StreamSource;
                    Byte[] BytesOut = null;

                    if (logoStream != null)
                     {
                        if (logoStream.Length > 0)
                        {
                            // Disposing the BinaryReader also closes StreamSource, so the image's
                            // stream cannot be read again after this call. ReadBytes starts at the
                            // stream's current position.
                            using (BinaryReader br = new BinaryReader(logoStream))
                            {
                                BytesOut = br.ReadBytes(System.Convert.ToInt32(logoStream.Length));
                            }
                        }
                     }
                    else
                    {
                        if (Imatge.UriSource.IsAbsoluteUri)
                        {
                            FileStream fs = new FileStream(Imatge.UriSource.LocalPath, FileMode.Open, FileAccess.Read);
                            // Same layout as the file-path overload: one extra trailing zero byte
                            // after the file content.
                            BytesOut = new Byte[fs.Length + 1];
                            fs.Read(BytesOut, 0, System.Convert.ToInt32(fs.Length));
                            fs.Close();
                        }
                    }

                    return BytesOut;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Error Functions: Image2Bytes", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a BitmapImage that decodes from a MemoryStream over Bytes; null or an empty array
        /// returns null. The stream stays referenced by StreamSource, which is where
        /// Image2Bytes(BitmapImage) reads the bytes back. Data that fails in EndInit is reported in
        /// a message box and gives null.
        /// </summary>
        public static BitmapImage Bytes2Image(Byte[] Bytes)
        {
            BitmapImage _image = new System.Windows.Media.Imaging.BitmapImage();

            if (Bytes == null)
                return null;

            MemoryStream stream = new MemoryStream(Bytes);
            BitmapImage result = new BitmapImage();
            try
            {
                if (stream.Length > 0)
                {
                    // StreamSource can only be set between BeginInit and EndInit; BitmapImage
                    // rejects property changes after initialization.
                    result.BeginInit();
                    result.StreamSource = stream;
                    result.EndInit();
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error Functions: Bytes2Image", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return null;
            }
        }

        /// <summary>
        /// Rounds numeric text to two decimals and returns it formatted by the current culture.
        /// Under a comma decimal separator the added text parses to zero and leaves the value
        /// unchanged: "3,456" gives "3,46" and "7" gives "7". Text the current culture cannot parse
        /// throws FormatException, and null throws NullReferenceException.
        /// </summary>
        public static string CalcularDecimals(String Numero)
        {
            String ParteDecimal = null;

            // IndexOf > 0 means a comma at position 0, as in ",5", is treated like no comma at
            // all.
            if (Numero.IndexOf(",") > 0)
            {
                if (Numero.Length - Numero.IndexOf(",") == 2)
                {
                    ParteDecimal = "0";
                }
                else
                {
                    ParteDecimal = "0";
                }
            }
            else
            {
                ParteDecimal = ",00";
            }

            // Math.Round with only a digit count uses banker's rounding, so an exact midpoint goes
            // to the even digit.
            return System.Math.Round(System.Convert.ToDouble(double.Parse(Numero) + double.Parse(ParteDecimal)), 2).ToString();
        }

        /// <summary>
        /// Replaces only these eight lowercase accented vowels with plain ones, e.g. "càmera"
        /// becomes "camera". Capitals such as "À" and other marks such as "ï" or "ü" pass through
        /// unchanged, and a null string throws NullReferenceException.
        /// </summary>
        public static string EliminarAccents(string cadena)
        {
            cadena = cadena.Replace("à", "a");
            cadena = cadena.Replace("á", "a");
            cadena = cadena.Replace("è", "e");
            cadena = cadena.Replace("é", "e");
            cadena = cadena.Replace("í", "i");
            cadena = cadena.Replace("ò", "o");
            cadena = cadena.Replace("ó", "o");
            cadena = cadena.Replace("ú", "u");
            return cadena;
        }

        /// <summary>
        /// True for null or any object whose ToString is empty, which includes an empty string and
        /// DBNull.Value; text made only of whitespace counts as not empty.
        /// </summary>
        public static bool IsEmptyOrNull(object obj)
        {
            return obj == null || obj.ToString() == "";
        }

        /// <summary>
        /// The search boxes' pattern: the text as a regular expression, or as literal text when it
        /// is not a valid pattern (an unbalanced "(", say).
        /// </summary>
        public static System.Text.RegularExpressions.Regex SearchRegex(string text)
        {
            try
            {
                // The Regex constructor throws ArgumentException on an invalid pattern.
                // ArgumentNullException derives from it, so a null text is caught too and is then
                // thrown again by Regex.Escape.
                return new System.Text.RegularExpressions.Regex(text);
            }
            catch (ArgumentException)
            {
                // Escape turns metacharacters into literals, e.g. "a(b" becomes a\(b, which
                // matches the text a(b exactly.
                return new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(text));
            }
        }
    }

    /// <summary>
    /// Static actions that open the budget wizard and the agenda pane, plus a private formula
    /// evaluator and the scheduler event handlers. State shared between calls lives in static
    /// fields such as schORIGINAL.
    /// </summary>
    public class FunctionsMimezo
    {
        private static Sys.CoreGestor.BLL.Articles.Article GestorArticles = new Sys.CoreGestor.BLL.Articles.Article();
        private static Sys.CoreGestor.BLL.Tarifes.Tarifa GestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
        private delegate void dlg_void();

        /// <summary>
        /// The underlying values follow declaration order: Client 0, Proveidor 1, Comercial 2, Banc
        /// 3.
        /// </summary>
        public enum TipusEntitat : int
        {
            Client,
            Proveidor,
            Comercial,
            Banc
        }

        /// <summary>
        /// Shows the budget wizard as a modal dialog over the main window and then, if it produced
        /// a budget number, opens that document for editing in the main window's pane group.
        /// </summary>
        public static void InicializarAssistent()
        {
            TelleZo.Assistent AssistentPresu = new TelleZo.Assistent(null,  Document.TipusDocument.Pressupost, 0,0,null,null);
            AssistentPresu.BtnPressupost.ToolTip = TelleZo.Resources.idiomas.idiomas.aceptar_y_crear_presupuesto;
            AssistentPresu.LbPresupuesto.Visibility = Visibility.Hidden;
            AssistentPresu.LbNumero.Visibility = Visibility.Hidden;
            AssistentPresu.LbClient.Visibility = Visibility.Hidden;
            AssistentPresu.BtnContinuar.Visibility = Visibility.Hidden;
            AssistentPresu.Owner = Application.Current.MainWindow; //Assigne owner
            // The main window is disabled while the dialog runs and re-enabled once ShowDialog
            // returns, which happens only when the wizard closes.
            Application.Current.MainWindow.IsEnabled = false; // disable main  window
            AssistentPresu.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            // Only a positive NumPresupuestoCreado opens the editor; 0 or less leaves the main
            // window as it was.
            if (AssistentPresu.NumPresupuestoCreado > 0)
            {
                TelleZo.Editors.Documents.Documents EditDocument = new TelleZo.Editors.Documents.Documents(AssistentPresu.NumPresupuestoCreado, (int)Document.TipusDocument.Pressupost, AssistentPresu.Id_Numeracio, AssistentPresu.NumeroDocument);
                // The main window is the Principal window, whose pane group shows the documents.
                EditDocument.RadPaneGroup = (Application.Current.MainWindow as Principal).RadPaneGroup;
                EditDocument.EditarDocument();
            }
            AssistentPresu = null;
        }

        /// <summary>
        /// Shows an editable copy of sch in a document pane named Taula, or selects that pane if it
        /// is already open. The original is dimmed to half opacity and disabled until the copy's
        /// pane fires Unloaded. Changes in the copy go to CalendarManager through the three
        /// handlers, and Scheduler_Unloaded reloads the original from there.
        /// </summary>
        public static void InicialitzarAgenda(Telerik.Windows.Controls.RadPaneGroup RadPaneGroup, string Taula, Telerik.Windows.Controls.RadScheduler sch)
        {
            
            Telerik.Windows.Controls.RadScheduler schclone = new RadScheduler();
            int Index = 0;

            // Static, so a second call replaces it and Scheduler_Unloaded then restores only the
            // latest scheduler.
            schORIGINAL = sch;
            sch.Opacity = 0.5;
            sch.IsEnabled = false;

            // 1 - basic settings of scheduler UI
            schclone.ViewMode = sch.ViewMode;
            schclone.DayViewDefinition = sch.DayViewDefinition;

            //Set days and times visual
            schclone.WeekViewDefinition.DayStartTime = sch.DayViewDefinition.DayStartTime;
            // The week view takes its start and end hours from the day view, so both views show
            // the same hours.
            schclone.WeekViewDefinition.DayEndTime = sch.DayViewDefinition.DayEndTime;

            //SET APPOINTMENTS
            schclone.Appointments.AddRange(sch.Appointments);

            schclone.ResourceTypes.AddRange(sch.ResourceTypes);
            schclone.Categories.AddRange(sch.Categories);

            schclone.AppointmentTemplate = sch.AppointmentTemplate;

            schclone.AppointmentTemplate.LoadContent();
            // Adds, edits and deletes in the copy are forwarded to CalendarManager, the store that
            // Scheduler_Unloaded reads back into the original.
            schclone.AppointmentAdded += new EventHandler<AppointmentAddedEventArgs>(Scheduler_AppointmentAdded);
            schclone.AppointmentEdited += new EventHandler<AppointmentEditedEventArgs>(Scheduler_AppointmentEdited);
            schclone.AppointmentDeleted += new EventHandler<AppointmentDeletedEventArgs>(Scheduler_AppointmentDeleted);

            // Overrides the view mode copied above: the copy always opens on a seven-day week,
            // whatever view sch had.
            schclone.ViewMode = Telerik.Windows.Controls.SchedulerViewMode.Week;
            schclone.WeekViewDefinition.VisibleDays = 7;
            schclone.SelectedTimeSlot = sch.SelectedTimeSlot;

            // BuscarDocument returns 0 both for a match on the first pane and for no match, so the
            // condition checks Items[0].Name. E.g. panes [Inici, Agenda] with Taula "Agenda" give
            // 1 and that pane is selected; a single pane named "Agenda" gives 0 with a matching
            // first name and is selected; an empty group or a different first pane gets a new
            // pane.
            Index = Functions.BuscarDocument(RadPaneGroup, Taula);
            if (Index <= 0 && (RadPaneGroup.Items.Count == 0 || ((RadDocumentPane)RadPaneGroup.Items[0]).Name != Taula.Replace(" ", "")))
            {
                Telerik.Windows.Controls.RadDocumentPane NewDoc = new RadDocumentPane();
                NewDoc.CanFloat = false;
                NewDoc.CanUserPin = false;
                NewDoc.Header = Taula;
                NewDoc.Name = Taula;
                NewDoc.Content = schclone;
                RadPaneGroup.AddItem(NewDoc, Telerik.Windows.Controls.Docking.DockPosition.Center);
                // This handler is what re-enables the original scheduler when the pane unloads; in
                // the else branch the copy built above is never shown.
                NewDoc.Unloaded += new RoutedEventHandler(Scheduler_Unloaded);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
            
        }

        /// <summary>
        /// Evaluates Formula with Str replaced by Valor, applying operators strictly left to right
        /// with no precedence: "1+X*2" with Valor 3 gives (1+3)*2 = 8. A zero right operand is
        /// skipped for +, - and /, so "X/0" returns Valor instead of dividing, while *0 still
        /// applies. A formula with no operator returns 0.
        /// </summary>
        private static double ConvertirFormula(string Formula, string Str, double Valor)
        {
            double DStart = 0;
            double DPart = 0;
            bool Primer = true;
            char iPrev = (char)0;
            char iNext = (char)0; 

            //Primera busqueda del operador simbol mes alt
            iPrev = BuscarPrimerOperador(ref Formula);
            Formula = Formula.Replace(Str, System.Convert.ToString(Valor));

            while (iPrev != 0)
            {
                // On the first pass the left operand is taken off the front and the next operator
                // is looked up, so from then on Formula begins with the right operand of iPrev.
                if (Primer)
                {
                    Primer = false;
                    DStart = BuscarOperant(ref Formula, iPrev);
                    iNext = BuscarPrimerOperador(ref Formula);
                }

                if (iNext != (char)0)
                {
                    DPart = BuscarOperant(ref Formula, iNext);
                }
                else
                {
                    // No operator is left, so the remaining text is the last operand.
                    DPart = System.Convert.ToDouble(Formula);
                }

                if (DPart != 0 || iPrev == '*')
                {
                    DStart = AplicarFormula(DStart, iPrev, DPart);
                }

                iPrev = iNext;
                iNext = BuscarPrimerOperador(ref Formula);
            }

            return DStart;
        }

        /// <summary>
        /// Splits off the leading operand: the text before the first Operador is parsed, and it is
        /// removed from Formula together with the operator. If Operador is (char)0, does not occur,
        /// or occurs only at position 0, the whole Formula is parsed as the operand and Formula
        /// becomes empty, e.g. "-2" with '-' gives -2.
        /// </summary>
        private static double BuscarOperant(ref string Formula, char Operador)
        {
            double Operant = 0;

            if (Operador != (char)0)
            {
                if (Formula.IndexOf(Operador.ToString()) > 0)
                {
                    Operant = System.Convert.ToDouble(Strings.Left(Formula, Formula.IndexOf(Operador.ToString())));
                    Formula = Strings.Mid(Formula, Formula.IndexOf(Operador.ToString()) + 2 );
                }
                else
                {
                    Operant = System.Convert.ToDouble(Formula);
                    Formula = "";
                }
            }
            else
            {
                Operant = System.Convert.ToDouble(Formula);
                Formula = "";
            }
            return Operant;
        }

        /// <summary>
        /// Returns the operator found earliest in Formula, or (char)0. An index of 0 is moved to
        /// 1000 so a leading sign is not taken as an operator; a missing operator is moved there
        /// too. Formula is never modified.
        /// </summary>
        private static char BuscarPrimerOperador(ref string Formula)
        {
            // Positions are compared strictly, and two operators cannot share a position, so the
            // order of the checks does not matter: "2-3*4" returns '-' (index 1 before 3), "-5+2"
            // returns '+', and "7" returns (char)0 because every position becomes 1000.
            int OperadorMultiplica = Formula.IndexOf("*");
            int OperadorDiv = Formula.IndexOf("/");
            int OperadorSuma = Formula.IndexOf("+");
            int OperadorResta = Formula.IndexOf("-");

            if (OperadorDiv <= 0) OperadorDiv = 1000;
            if (OperadorMultiplica <= 0) OperadorMultiplica = 1000;

            if (OperadorResta <= 0) OperadorResta = 1000;
            if (OperadorSuma <= 0) OperadorSuma = 1000;
            
            if (OperadorDiv > 0)
            {
                if (OperadorDiv < OperadorMultiplica)
                {
                   if (OperadorDiv < OperadorResta)
                   {
                       if (OperadorDiv < OperadorSuma)
                           return '/';
                   }
                }
            }

            if (OperadorMultiplica > 0)
            {
                if (OperadorMultiplica < OperadorResta)
                {
                    if (OperadorMultiplica < OperadorSuma)
                    {
                        if (OperadorMultiplica < OperadorDiv)
                            return '*';
                    }
                }
            }
            
            if (OperadorResta > 0)
            {
                if (OperadorResta < OperadorSuma)
                {
                    if (OperadorResta < OperadorDiv)
                    {
                        if (OperadorResta < OperadorMultiplica)
                            return '-';
                    }
                }
            }

            if (OperadorSuma > 0)
            {
                if (OperadorSuma < OperadorDiv)
                {
                    if (OperadorSuma < OperadorMultiplica)
                    {
                        if (OperadorSuma < OperadorResta)
                            return '+';
                    }
                }
            }
            return (char) 0;
        }

        /// <summary>
        /// Applies one binary operator, and an unknown Operador returns 0. Division follows double
        /// rules, so a zero divisor would give infinity or NaN; ConvertirFormula skips zero
        /// operands for '/'.
        /// </summary>
        private static double AplicarFormula(double PrimerOperant, char Operador, double SegonOperant)
        {
            double Resul = 0;

            switch (Operador)
            {
                case '*':
                    Resul = PrimerOperant * SegonOperant;
                    break;
                case '-':
                    Resul = PrimerOperant - SegonOperant;
                    break;
                case '/':
                    Resul = PrimerOperant / SegonOperant;
                    break;
                case '+':
                    Resul = PrimerOperant + SegonOperant;
                    break;
                default:
                    return 0;
            }
            return Resul;
        }

        #region scheduler
        /// <summary>
        /// The scheduler whose copy is shown; set by InicialitzarAgenda and used by
        /// Scheduler_Unloaded to undo the dimming and refresh it.
        /// </summary>
        private static RadScheduler schORIGINAL;

        /// <summary>
        /// Each of the three handlers forwards the copy's event unchanged to CalendarManager.
        /// </summary>
        private static void Scheduler_AppointmentAdded(object sender, AppointmentAddedEventArgs e)
        {
            AppointmentsHelper.CalendarManager.AppointmentAdded(sender, e);
        }

        private static void Scheduler_AppointmentEdited(object sender, AppointmentEditedEventArgs e)
        {
            AppointmentsHelper.CalendarManager.AppointmentEdited(sender, e);
        }

        private static void Scheduler_AppointmentDeleted(object sender, AppointmentDeletedEventArgs e)
        {
            AppointmentsHelper.CalendarManager.AppointmentDeleted(sender, e);
        }

        /// <summary>
        /// Runs when the agenda pane unloads: the original scheduler is re-enabled, its opacity
        /// goes from 0.5 back to 1, and its appointments are replaced by CalendarManager's list so
        /// edits made in the copy appear there.
        /// </summary>
        private static void Scheduler_Unloaded(object sender, RoutedEventArgs e)
        {
            schORIGINAL.IsEnabled = true;
            schORIGINAL.Opacity = 1;

            // crear nou ambits
            schORIGINAL.Appointments.Clear();
            schORIGINAL.Appointments.AddRange(AppointmentsHelper.CalendarManager.GetAppointments());
        }
        #endregion
    }
}
