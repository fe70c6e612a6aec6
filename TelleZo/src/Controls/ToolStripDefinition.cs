namespace TelleZo.Controls
{
    /// <summary>
    /// Contiene la definición del <c>ToolStrip</c> a mostrar.
    /// </summary>
    public class ToolStripDefinition
    {
        /// <summary>
        /// Establece o devuelve el control de tipo <i>Windows.Forms</i>.
        /// Este se puede pasar directamente o indicarlo mediante el
        /// <see cref="TelleZo.Controls.ToolStripDefinition.ToolStripControlName">ToolStripControlName</see>
        /// </summary>
        public System.ComponentModel.Component ToolStripControl { get; set; }

        /// <summary>
        /// Establece o devuelve el nombre del Control de tipo
        /// <i>Windows.Forms</i> a usar.
        /// </summary>
        public string ToolStripControlName { get; set; }

        /// <summary>
        /// Establece o devuelve la posición en la que se mostrara.
        /// </summary>
        public ReportViewerExtended.ToolStripPosition Position { get; set; }

        /// <summary>
        /// Establece o devuelve el nombre del <c>ToolStrip</c> principal
        /// que se mostrara junto a los del informe.
        /// </summary>
        public string ReportViewerToolStripControlName { get; set; }
    }
}
