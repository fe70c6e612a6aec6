/*
 * Holds one material line: the article's type and calculation mode, its width, height and
 * quantity, its cost, sale, VAT and line amounts, and the tariff, supplier, client, series and
 * colour ids with their names. Each type setting is kept both as an Article enum and as a number,
 * and either setter updates the other. A change of supplier, series or colour raises
 * ForceChangePrice once colour and supplier are both set, so a listener can reprice the line.
 * Assigning Imagen also builds a WPF Image control, which ImageContainer exposes.
 */
using Sys.CoreGestor.BLL.Articles;
using System;

namespace TelleZo
{
    public class MaterialItem
    {
        /// <summary>
        /// Each enum field here is paired with the numeric field below it, and the type setters
        /// keep the two in step.
        /// </summary>
        private Article.TipusMaterial _tipusMaterial;
        private short _intTipusMaterial;
        private Article.TipoCalculo _tipoCalculo;
        private int _intTipoCalculo;
        private long _id_Article;
        private double _ample;
        private double _alt;
        private double _quantitat;
        private decimal _preuCost;
        private decimal _preuVenda;
        private decimal _preuBaseVenda;
        private decimal _preuVendaIvaInclos;
        private decimal _ivaPercent;
        private decimal _importLinea;
        private decimal _importeLineaIva;
        /// <summary>
        /// Source bitmap. The control in _imageContainer is built from it only inside the Imagen
        /// setter, so it stays null until an image is assigned.
        /// </summary>
        private System.Drawing.Image _imagen;
        private System.Windows.Controls.Image _imageContainer;
        public delegate void ValueChangedEventHandle(MaterialItem sender, EventArgs e);
        public event ValueChangedEventHandle ValueChanged;
        /// <summary>
        /// Raised only from the Id_Proveidor, Id_Serie and Id_Color setters, and only when a
        /// handler is attached.
        /// </summary>
        public delegate void ForceChangePriceEventHandle(MaterialItem sender, EventArgs e);
        public event ForceChangePriceEventHandle ForceChangePrice;


        public Article.TipusMaterial TipusMaterial
        {
            get { return _tipusMaterial; }
            set
            {
                _tipusMaterial = value;
                // Mirrors the enum as a short, so IntTipusMaterial reads the same type.
                _intTipusMaterial = (short)value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public short IntTipusMaterial
        {
            get { return _intTipusMaterial; }
            set
            {
                _intTipusMaterial = value;
                // The enum is not a plain cast of the number; it is whatever
                // Article.getCastTipusMaterial returns for it.
                _tipusMaterial = Article.getCastTipusMaterial(value);
                if (ValueChanged != null)
                {
                }
            }
        }
        public Article.TipoCalculo TipoCalculo
        {
            get { return _tipoCalculo; }
            set
            {
                _tipoCalculo = value;
                // Goes through the IntTipoCalculo property rather than the field, so that setter
                // runs and overwrites _tipoCalculo with what Article.getCastTipoCalculo returns
                // for the number. The short cast widens back to int.
                IntTipoCalculo = (short)value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public int IntTipoCalculo
        {
            get { return _intTipoCalculo; }
            set
            {
                _intTipoCalculo = value;
                _tipoCalculo = Article.getCastTipoCalculo(value);
                if (ValueChanged != null)
                {
                }
            }
        }
        public long Id_Article
        {
            get { return _id_Article; }
            set { _id_Article = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string Referencia
        {
            get
            {
                return _referencia;
            }
            set
            {
                _referencia = value;
            }
        }
        public double Ample
        {
            get { return _ample; }
            set
            {
                _ample = value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public double Alt
        {
            get { return _alt; }
            set
            {
                _alt = value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public double Quantitat
        {
            get { return _quantitat; }
            set
            {
                _quantitat = value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public decimal PreuCost
        {
            get { return _preuCost; }
            set { _preuCost = value; }
        }
        public decimal PreuVenda
        {
            get { return _preuVenda; }
            set { _preuVenda = value; }
        }
        public decimal PreuBaseVenda
        {
            get { return _preuBaseVenda; }
            set
            {
                _preuBaseVenda = value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public decimal PreuVendaIvaInclos
        {
            get { return _preuVendaIvaInclos; }
            set { _preuVendaIvaInclos = value; }
        }
        public double DtoLinea
        {
            get
            {
                return _dtoLinea;
            }
            set
            {
                _dtoLinea = value;
                if (ValueChanged != null)
                {
                }
            }
        }
        public decimal IvaPercent
        {
            get { return _ivaPercent; }
            set { _ivaPercent = value; }
        }
        public decimal ImportLinea
        {
            get { return _importLinea; }
            set { _importLinea = value; }
        }
        public decimal ImporteLineaIva
        {
            get { return _importeLineaIva; }
            set { _importeLineaIva = value; }
        }
        public int? Id_Tarifa
        {
            get { return _id_Tarifa; }
            set { _id_Tarifa = value; }
        }
        public long? Id_Proveidor
        {
            get { return _id_Proveidor; }
            set
            {
                // The lifted != on nullables counts null to null as no change. For example, null
                // to 3 or 3 to 4 is a change, while 3 to 3 is not.
                bool haChaingut = false;
                if (_id_Proveidor != value)
                {
                    haChaingut = true;
                }
                _id_Proveidor = value;
                // Repricing needs a colour and a supplier. If Id_Color is 5 and this sets the
                // supplier from null to 3, the event fires. If the colour is still null, the new
                // supplier is stored silently.
                if (haChaingut && _id_Color != null && _id_Proveidor != null && ForceChangePrice != null)
                {
                    ForceChangePrice.Invoke(this, new EventArgs());
                }
            }
        }
        public string NomProveidor
        {
            get
            {
                return _nomProveidor;
            }
            set
            {
                _nomProveidor = value;
            }
        }
        public int TarifaCoste
        {
            get
            {
                return _idTarifaCoste;
            }
            set
            {
                _idTarifaCoste = value;
            }
        }
        public long? Id_Client
        {
            get { return _id_Client; }
            set { _id_Client = value; }
        }
        public int? Id_Serie
        {
            get { return _id_Serie; }
            set
            {
                bool haChaingut = false;
                if (_id_Serie != value)
                {
                    haChaingut = true;
                }
                _id_Serie = value;
                // Same condition as in Id_Proveidor. A new series raises the event only when
                // colour and supplier are already set.
                if (haChaingut && _id_Color != null && _id_Proveidor != null && ForceChangePrice != null)
                {
                    ForceChangePrice.Invoke(this, new EventArgs());
                }

            }
        }
        public string NomSerie
        {
            get { return _nomSerie; }
            set { _nomSerie = value; }
        }
        public int? Id_Color
        {
            get { return _id_Color; }
            set
            {
                bool haChaingut = false;
                if (_id_Color != value)
                {
                    haChaingut = true;
                }
                _id_Color = value;
                // This is tested after the assignment, so setting the colour from 5 to null raises
                // nothing, even though the value changed.
                if (haChaingut && _id_Color != null && _id_Proveidor != null && ForceChangePrice != null)
                {
                    ForceChangePrice.Invoke(this, new EventArgs());
                }
            }
        }
        public string NomColor
        {
            get
            {
                return _nomColor;
            }
            set
            {
                _nomColor = value;
            }
        }
        public System.Drawing.Image Imagen
        {
            get
            {
                return _imagen;
            }
            set
            {
                // The value must not be null, because Save is called on it. The image is
                // re-encoded in its own format, or PNG when that format has no encoder, into a
                // memory stream so WPF can show it.
                _imagen = value;
                _imageContainer = new System.Windows.Controls.Image();
                System.IO.MemoryStream mt = new System.IO.MemoryStream();
                _imagen.Save(mt, ImageFunctions.SaveFormat(_imagen));
                System.Windows.Media.Imaging.BitmapImage bt = new System.Windows.Media.Imaging.BitmapImage();
                // Save leaves the stream at its end. Without rewinding, BitmapImage would start
                // reading there and find no data.
                mt.Position = 0;
                // Properties set between BeginInit and EndInit take effect together, and the
                // bitmap is set up from StreamSource at EndInit.
                bt.BeginInit();
                bt.StreamSource = mt;
                bt.EndInit();
                _imageContainer.Source = bt;
                // Fill stretches the picture to the control's size, ignoring its aspect ratio.
                _imageContainer.Stretch = System.Windows.Media.Stretch.Fill;
            }
        }
        /// <summary>
        /// Read-only. It is replaced with a new control each time Imagen is set.
        /// </summary>
        public System.Windows.Controls.Image ImageContainer
        {
            get
            {
                return _imageContainer;
            }
        }

        private string _description = string.Empty;
        private string _referencia = string.Empty;
        private double _dtoLinea = 0;
        private int? _id_Tarifa = null;
        private long? _id_Proveidor = null;
        private string _nomProveidor = "";
        private int _idTarifaCoste = 0;
        private long? _id_Client = null;
        private int? _id_Serie = null;
        private string _nomSerie = string.Empty;
        private int? _id_Color = null;
        private string _nomColor = string.Empty;
        /// <summary>
        /// Builds an empty line with zero sizes and prices, no ids and empty texts. PreuVenda is
        /// left at its default of zero.
        /// </summary>
        public MaterialItem()
        {
            _tipusMaterial = Article.TipusMaterial.Nothing;
            // Here each enum and its numeric mirror are set separately, to Nothing and Varis, and
            // to Nothing and Directe. They do not need to match until one of the type setters
            // runs.
            _intTipusMaterial = (short)Article.TipusMaterial.Varis;
            _tipoCalculo = Article.TipoCalculo.Nothing;
            _intTipoCalculo = (int)Article.TipoCalculo.Directe;
            _id_Article = 0;
            _description = string.Empty;
            _referencia = string.Empty;
            _ample = 0;
            _alt = 0;
            _quantitat = 0;
            _preuCost = 0;
            _preuBaseVenda = 0;
            _preuVendaIvaInclos = 0;
            _ivaPercent = 0;
            _importLinea = 0;
            _importeLineaIva = 0;
        }

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so building an item never
        /// raises ForceChangePrice, even with a colour and supplier given. The name, tariff-cost
        /// and PreuVenda fields keep their defaults.
        /// </summary>
        public MaterialItem(Article.TipusMaterial tipusMaterial, Article.TipoCalculo tipoCalculo, long idArticle, string description, string referecencia, decimal ample, decimal alt,
            decimal quantitat, decimal preuCost, decimal preuImport, decimal ivaPercent, int? id_Tarifa, decimal dtoLinea, long? id_Proveidor, long? id_Client, int? id_Serie, int? id_Color, System.Drawing.Image imagen)
        {
            _tipusMaterial = tipusMaterial;
            _intTipusMaterial = (short)tipusMaterial;
            _tipoCalculo = tipoCalculo;
            // The calculation type is stored through a short cast, widened into the int field.
            _intTipoCalculo = (short)tipoCalculo;
            _id_Article = idArticle;
            _description = description;
            _referencia = referecencia;
            // The decimal size, quantity and discount arguments are converted to the double
            // fields, so values beyond double precision are rounded.
            _ample = (double)ample;
            _alt = (double)alt;
            _quantitat = (double)quantitat;
            _preuCost = preuCost;
            // The preuImport argument becomes the base sale price.
            _preuBaseVenda = preuImport;
            _ivaPercent = ivaPercent;
            _id_Tarifa = id_Tarifa;
            _id_Proveidor = id_Proveidor;
            _id_Client = id_Client;
            _id_Serie = id_Serie;
            _id_Color = id_Color;
            _dtoLinea = (double)dtoLinea;
            // The image goes through the Imagen setter, which also builds ImageContainer; the
            // setter cannot take null, so without an image both stay null.
            if (imagen != null) Imagen = imagen;
        }

        /// <summary>
        /// Two items are equal when their type pairs, article id, width, height, quantity, cost,
        /// base sale price, tariff and supplier all match. Description, reference, client, series,
        /// colour, images and the other amounts are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool areEquals = false;
            try
            {
                // An object of another type makes this cast throw. A null passes the cast but
                // fails on the next property read. Both cases are caught below, so Equals returns
                // false.
                MaterialItem item = (MaterialItem)obj;
                if (_tipusMaterial.Equals(item.TipusMaterial) && _intTipusMaterial == item.IntTipusMaterial && _tipoCalculo.Equals(item.TipoCalculo) && _intTipoCalculo == item.IntTipoCalculo
                    && _id_Article == item.Id_Article && _ample == item.Ample && _alt == item.Alt && _quantitat == item.Quantitat && _preuCost == item.PreuCost && _preuBaseVenda == item.PreuBaseVenda
                    && _id_Tarifa == item.Id_Tarifa && _id_Proveidor == item.Id_Proveidor)
                {
                    areEquals = true;
                }
            }
            catch { }
            return areEquals;
        }
        public override int GetHashCode()
        {
            // Uses the base object hash rather than the fields that Equals compares.
            return base.GetHashCode();
        }
        public override string ToString()
        {
            // Uses the base ToString, which gives the type name.
            return base.ToString();
        }
    }
}
