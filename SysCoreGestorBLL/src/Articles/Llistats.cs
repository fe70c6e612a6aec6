/*
 * Two plain holders, each pairing a numeric id with a Nom string that the setters store unchanged.
 */
namespace Sys.CoreGestor.BLL.Articles
{
    public class TipusMaterialItem
    {
        /// <summary>
        /// Kept as short, so ids outside -32768 to 32767 cannot be held; TipoCalculoItem uses an
        /// int instead.
        /// </summary>
        protected short _Id_TipusMaterial;
        protected string _Nom;


        public short Id_TipusMaterial
        {
            get { return this._Id_TipusMaterial; }
            set { this._Id_TipusMaterial = value; }
        }

        public string Nom
        {
            get { return this._Nom; }
            set { this._Nom = value; }
        }

        public TipusMaterialItem()
        {
            // A new item starts with id 0 and an empty Nom, so Nom is never null unless a caller
            // sets it so.
            _Id_TipusMaterial = 0;
            _Nom = string.Empty;
        }

        public TipusMaterialItem(short id, string nom)
        {
            _Id_TipusMaterial = id;
            // Stored as passed, with no null or empty check.
            _Nom = nom;
        }

    }

    public class TipoCalculoItem
    {
        protected int _Id_TipusCalcul;
        protected string _Nom;


        public int Id_TipusCalcul
        {
            get { return this._Id_TipusCalcul; }
            set { this._Id_TipusCalcul = value; }
        }

        public string Nom
        {
            get { return this._Nom; }
            set { this._Nom = value; }
        }

        public TipoCalculoItem()
        {
            // Same defaults as TipusMaterialItem.
            _Id_TipusCalcul = 0;
            _Nom = string.Empty;
        }

        public TipoCalculoItem(int id, string nom)
        {
            _Id_TipusCalcul = id;
            _Nom = nom;
        }
    }
}
