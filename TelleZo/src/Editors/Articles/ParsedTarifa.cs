/*
 * Holds the five identifiers of one tariff assignment: table, supplier, series, colour group and
 * tariff. It gives them value equality and a dash-joined text form.
 */
using System;

namespace TelleZo.Editors.Articles
{
    public class ParsedTarifa
    {
        private int _id_Taula;

        public int Id_Taula
        {
            get { return _id_Taula; }
            set { _id_Taula = value; }
        }
        private long _id_Proveidor;

        public long Id_Proveidor
        {
            get { return _id_Proveidor; }
            set { _id_Proveidor = value; }
        }
        private int _id_Serie;

        public int Id_Serie
        {
            get { return _id_Serie; }
            set { _id_Serie = value; }
        }
        private int _id_GrupColors;

        public int Id_GrupColors
        {
            get { return _id_GrupColors; }
            set { _id_GrupColors = value; }
        }
        private int _id_Tarifa;

        public int Id_Tarifa
        {
            get { return _id_Tarifa; }
            set { _id_Tarifa = value; }
        }


        public ParsedTarifa()
        {

        }

        public ParsedTarifa(int Id_Taula, long Id_Proveidor, int Id_Serie, int Id_GrupColors, int Id_Tarifa)
        {
            this._id_Taula = Id_Taula;
            this._id_Proveidor = Id_Proveidor;
            this._id_Serie = Id_Serie;
            this._id_GrupColors = Id_GrupColors;
            this._id_Tarifa = Id_Tarifa;
        }


        public override bool Equals(object obj)
        {
            // Two instances are equal only when all five ids match. The argument is cast directly,
            // so a null or non-ParsedTarifa argument throws instead of returning false.
            return this._id_GrupColors.Equals(((ParsedTarifa)obj).Id_GrupColors) && this.Id_Proveidor.Equals(((ParsedTarifa)obj).Id_Proveidor) && this.Id_Serie.Equals(((ParsedTarifa)obj).Id_Serie) && this.Id_Tarifa.Equals(((ParsedTarifa)obj).Id_Tarifa) && this.Id_Taula.Equals(((ParsedTarifa)obj).Id_Taula);
        }

        /// <summary>
        /// Only Id_Taula feeds the hash. Equal objects always share it, while unequal ones with the
        /// same table id collide.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id_Taula.GetHashCode();
        }


        public override string ToString()
        {
            // Order differs from the constructor: new ParsedTarifa(1, 2, 3, 4, 5) gives
            // "1-5-3-2-4", that is table, tariff, series, supplier, colour group.
            return this.Id_Taula.ToString() + "-" + this.Id_Tarifa.ToString() + "-" + this.Id_Serie.ToString() + "-" + this.Id_Proveidor.ToString() + "-" + this.Id_GrupColors.ToString(); ;
        }
    }
}
