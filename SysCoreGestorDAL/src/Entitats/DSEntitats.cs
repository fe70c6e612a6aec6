/*
 * Typed in-memory tables for entities, their addresses and their bank accounts, built on the
 * shared TypedDataSet, TypedTable and TypedRow bases. Each table class declares its columns in
 * Build and its id column through Key. The two child tables add a relation in InitRelations from
 * their Id_Entitat column to Entitat.Id_Entitat. The row classes read and write through Get and
 * Set by column name, and they follow those relations by the same relation names, so an EntitatRow
 * lists its addresses and accounts and each child row reaches its entity. The matching table
 * adapters fill these tables.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Entitats
{
    /// <summary>
    /// Entities (clients, suppliers, sales reps, banks) with their addresses and bank accounts. This file
    /// holds the entity tables; the other parts hold the tables of each kind of entity.
    /// </summary>
    public partial class DSEntitats : TypedDataSet
    {
        /// <summary>
        /// Each property gets the dataset's table of that type through Table&lt;T&gt;; the table's
        /// own name is the string passed to its base constructor.
        /// </summary>
        public EntitatDataTable Entitat { get { return Table<EntitatDataTable>(); } }
        public EntitatDireccioDataTable EntitatDireccio { get { return Table<EntitatDireccioDataTable>(); } }
        public BancsEntitatsDataTable BancsEntitats { get { return Table<BancsEntitatsDataTable>(); } }

        public class EntitatDataTable : TypedTable<EntitatRow>
        {
            /// <summary>
            /// The name "Entitat" is what both child tables look up through Other("Entitat") when
            /// they build their relations, so renaming it breaks both relations.
            /// </summary>
            public EntitatDataTable() : base("Entitat") { }

            protected override void Build()
            {
                // Id_Entitat is declared through Key and typed long; the Id_Entitat columns of
                // both child tables are also long, since a relation between two columns needs
                // matching types.
                Key<long>("Id_Entitat");
                Col<string>("NomFiscal");
                Col<string>("NomComercial");
                Col<string>("DNI");
                Col<string>("WWW");
                Col<string>("Observacions");
                Col<DateTime>("DataAlta");
                // Imatge holds raw image bytes; the adapter's SenseImatge queries list every other
                // column but not this one, so rows filled that way get no image data from the
                // database.
                Col<byte[]>("Imatge");
            }

            /// <summary>
            /// Only the key and NomFiscal get typed column accessors; other columns are reached by
            /// name through Columns.
            /// </summary>
            public DataColumn Id_EntitatColumn { get { return Columns["Id_Entitat"]; } }
            public DataColumn NomFiscalColumn { get { return Columns["NomFiscal"]; } }

            public EntitatRow NewEntitatRow() { return NewTypedRow(); }
            public void AddEntitatRow(EntitatRow row) { Rows.Add(row); }
            public EntitatRow FindById_Entitat(long Id_Entitat) { return FindTyped(Id_Entitat); }
        }

        public class EntitatRow : TypedRow
        {
            internal EntitatRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Every property reads and writes by column name through Get and Set, so each string
            /// must match a column declared in Build exactly.
            /// </summary>
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public string NomFiscal { get { return Get<string>("NomFiscal"); } set { Set("NomFiscal", value); } }
            public string NomComercial { get { return Get<string>("NomComercial"); } set { Set("NomComercial", value); } }
            public string DNI { get { return Get<string>("DNI"); } set { Set("DNI", value); } }
            public string WWW { get { return Get<string>("WWW"); } set { Set("WWW", value); } }
            public string Observacions { get { return Get<string>("Observacions"); } set { Set("Observacions", value); } }
            public DateTime DataAlta { get { return Get<DateTime>("DataAlta"); } set { Set("DataAlta", value); } }
            public byte[] Imatge { get { return Get<byte[]>("Imatge"); } set { Set("Imatge", value); } }

            /// <summary>
            /// Null tests exist only for NomComercial, DNI and Imatge; NomFiscal, WWW, Observacions
            /// and DataAlta have no typed null check.
            /// </summary>
            public bool IsNomComercialNull() { return IsNull("NomComercial"); }
            public void SetNomComercialNull() { SetNull("NomComercial"); }
            public bool IsDNINull() { return IsNull("DNI"); }
            public void SetDNINull() { SetNull("DNI"); }
            public bool IsImatgeNull() { return IsNull("Imatge"); }
            public void SetImatgeNull() { SetNull("Imatge"); }

            /// <summary>
            /// Both lists come from the relations added in the child tables' InitRelations, looked
            /// up by the same names; they can only return child rows present in this dataset, so
            /// the child tables must be filled for these to find anything.
            /// </summary>
            public EntitatDireccioRow[] GetEntitatDireccioRows() { return Children<EntitatDireccioRow>("Entitat_EntitatDireccio"); }
            public BancsEntitatsRow[] GetBancsEntitatsRows() { return Children<BancsEntitatsRow>("Entitat_BancsEntitats"); }
        }

        public class EntitatDireccioDataTable : TypedTable<EntitatDireccioRow>
        {
            public EntitatDireccioDataTable() : base("EntitatDireccio") { }

            protected override void Build()
            {
                Key<long>("Id_EntitatDireccio");
                Col<long>("Id_Entitat");
                Col<string>("Domicili");
                Col<string>("CP");
                Col<string>("Poblacio");
                Col<string>("Provincia");
                Col<string>("Comarca");
                Col<string>("Telefono1");
                Col<string>("Telefono2");
                Col<string>("Mobil");
                Col<string>("Fax");
                Col<string>("Email");
                Col<string>("CoordGoogle");
                // Col returns the column, so the default is set on it directly: a new address row
                // created without PerDefecte gets false instead of DBNull.
                Col<bool>("PerDefecte").DefaultValue = false;
                // TipoAdress is a plain int with no null test and no default.
                Col<int>("TipoAdress");
            }

            protected override void InitRelations()
            {
                // The parent column is Entitat.Id_Entitat and the child column is this table's
                // Id_Entitat; the relation name must equal the one used by GetEntitatDireccioRows
                // and EntitatDireccioRow.EntitatRow.
                Relation("Entitat_EntitatDireccio", Other("Entitat").Columns["Id_Entitat"], Columns["Id_Entitat"]);
            }

            public DataColumn Id_EntitatDireccioColumn { get { return Columns["Id_EntitatDireccio"]; } }
            public DataColumn Id_EntitatColumn { get { return Columns["Id_Entitat"]; } }

            public EntitatDireccioRow NewEntitatDireccioRow() { return NewTypedRow(); }
            public void AddEntitatDireccioRow(EntitatDireccioRow row) { Rows.Add(row); }
            public EntitatDireccioRow FindById_EntitatDireccio(long Id_EntitatDireccio) { return FindTyped(Id_EntitatDireccio); }
        }

        public class EntitatDireccioRow : TypedRow
        {
            internal EntitatDireccioRow(DataRowBuilder rb) : base(rb) { }

            public long Id_EntitatDireccio { get { return Get<long>("Id_EntitatDireccio"); } set { Set("Id_EntitatDireccio", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public string Domicili { get { return Get<string>("Domicili"); } set { Set("Domicili", value); } }
            public string CP { get { return Get<string>("CP"); } set { Set("CP", value); } }
            public string Poblacio { get { return Get<string>("Poblacio"); } set { Set("Poblacio", value); } }
            public string Provincia { get { return Get<string>("Provincia"); } set { Set("Provincia", value); } }
            public string Comarca { get { return Get<string>("Comarca"); } set { Set("Comarca", value); } }
            public string Telefono1 { get { return Get<string>("Telefono1"); } set { Set("Telefono1", value); } }
            public string Telefono2 { get { return Get<string>("Telefono2"); } set { Set("Telefono2", value); } }
            public string Mobil { get { return Get<string>("Mobil"); } set { Set("Mobil", value); } }
            public string Fax { get { return Get<string>("Fax"); } set { Set("Fax", value); } }
            public string Email { get { return Get<string>("Email"); } set { Set("Email", value); } }
            public string CoordGoogle { get { return Get<string>("CoordGoogle"); } set { Set("CoordGoogle", value); } }
            public bool PerDefecte { get { return Get<bool>("PerDefecte"); } set { Set("PerDefecte", value); } }
            public int TipoAdress { get { return Get<int>("TipoAdress"); } set { Set("TipoAdress", value); } }

            /// <summary>
            /// Null tests cover each text column, but not Id_Entitat, PerDefecte or TipoAdress.
            /// </summary>
            public bool IsDomiciliNull() { return IsNull("Domicili"); }
            public bool IsCPNull() { return IsNull("CP"); }
            public bool IsPoblacioNull() { return IsNull("Poblacio"); }
            public bool IsProvinciaNull() { return IsNull("Provincia"); }
            public bool IsComarcaNull() { return IsNull("Comarca"); }
            public bool IsTelefono1Null() { return IsNull("Telefono1"); }
            public bool IsTelefono2Null() { return IsNull("Telefono2"); }
            public bool IsMobilNull() { return IsNull("Mobil"); }
            public bool IsFaxNull() { return IsNull("Fax"); }
            public bool IsEmailNull() { return IsNull("Email"); }
            public bool IsCoordGoogleNull() { return IsNull("CoordGoogle"); }

            /// <summary>
            /// Follows the relation upward, so the parent is found only when the matching Entitat
            /// row is loaded in the same dataset.
            /// </summary>
            public EntitatRow EntitatRow { get { return Parent<EntitatRow>("Entitat_EntitatDireccio"); } }
        }

        public class BancsEntitatsDataTable : TypedTable<BancsEntitatsRow>
        {
            public BancsEntitatsDataTable() : base("BancsEntitats") { }

            protected override void Build()
            {
                Key<long>("Id_BancEntitat");
                Col<long>("Id_Entitat");
                // Id_Banc is an int, unlike the long entity ids; both FillByBanc methods in the
                // adapters take an int for it.
                Col<int>("Id_Banc");
                Col<string>("BancCodi");
                Col<string>("BancNomFiscal");
                Col<string>("BancNomComercial");
                Col<string>("Clau");
                Col<string>("Oficina");
                Col<string>("DC");
                Col<string>("NumeroCompte");
                Col<string>("IBAN");
                Col<string>("SWIFT");
                Col<string>("Domicili");
                Col<string>("CP");
                Col<string>("Poblacio");
                Col<string>("Provincia");
                Col<string>("Telefon");
                Col<string>("Fax");
                // Same default as in the address table: a new account row holds false until it is
                // set.
                Col<bool>("PerDefecte").DefaultValue = false;
            }

            protected override void InitRelations()
            {
                // Same pattern as the address relation, under its own name, which
                // GetBancsEntitatsRows and BancsEntitatsRow.EntitatRow repeat.
                Relation("Entitat_BancsEntitats", Other("Entitat").Columns["Id_Entitat"], Columns["Id_Entitat"]);
            }

            public DataColumn Id_BancEntitatColumn { get { return Columns["Id_BancEntitat"]; } }
            public DataColumn Id_EntitatColumn { get { return Columns["Id_Entitat"]; } }

            public BancsEntitatsRow NewBancsEntitatsRow() { return NewTypedRow(); }
            public void AddBancsEntitatsRow(BancsEntitatsRow row) { Rows.Add(row); }
            public BancsEntitatsRow FindById_BancEntitat(long Id_BancEntitat) { return FindTyped(Id_BancEntitat); }
        }

        public class BancsEntitatsRow : TypedRow
        {
            internal BancsEntitatsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_BancEntitat { get { return Get<long>("Id_BancEntitat"); } set { Set("Id_BancEntitat", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public int Id_Banc { get { return Get<int>("Id_Banc"); } set { Set("Id_Banc", value); } }
            public string BancCodi { get { return Get<string>("BancCodi"); } set { Set("BancCodi", value); } }
            public string BancNomFiscal { get { return Get<string>("BancNomFiscal"); } set { Set("BancNomFiscal", value); } }
            public string BancNomComercial { get { return Get<string>("BancNomComercial"); } set { Set("BancNomComercial", value); } }
            public string Clau { get { return Get<string>("Clau"); } set { Set("Clau", value); } }
            public string Oficina { get { return Get<string>("Oficina"); } set { Set("Oficina", value); } }
            public string DC { get { return Get<string>("DC"); } set { Set("DC", value); } }
            public string NumeroCompte { get { return Get<string>("NumeroCompte"); } set { Set("NumeroCompte", value); } }
            public string IBAN { get { return Get<string>("IBAN"); } set { Set("IBAN", value); } }
            public string SWIFT { get { return Get<string>("SWIFT"); } set { Set("SWIFT", value); } }
            public string Domicili { get { return Get<string>("Domicili"); } set { Set("Domicili", value); } }
            public string CP { get { return Get<string>("CP"); } set { Set("CP", value); } }
            public string Poblacio { get { return Get<string>("Poblacio"); } set { Set("Poblacio", value); } }
            public string Provincia { get { return Get<string>("Provincia"); } set { Set("Provincia", value); } }
            public string Telefon { get { return Get<string>("Telefon"); } set { Set("Telefon", value); } }
            public string Fax { get { return Get<string>("Fax"); } set { Set("Fax", value); } }
            public bool PerDefecte { get { return Get<bool>("PerDefecte"); } set { Set("PerDefecte", value); } }

            /// <summary>
            /// Null tests exist for most text columns, but not for BancCodi, BancNomFiscal or Clau.
            /// </summary>
            public bool IsBancNomComercialNull() { return IsNull("BancNomComercial"); }
            public bool IsOficinaNull() { return IsNull("Oficina"); }
            public bool IsDCNull() { return IsNull("DC"); }
            public bool IsNumeroCompteNull() { return IsNull("NumeroCompte"); }
            public bool IsIBANNull() { return IsNull("IBAN"); }
            public bool IsSWIFTNull() { return IsNull("SWIFT"); }
            public bool IsDomiciliNull() { return IsNull("Domicili"); }
            public bool IsCPNull() { return IsNull("CP"); }
            public bool IsPoblacioNull() { return IsNull("Poblacio"); }
            public bool IsProvinciaNull() { return IsNull("Provincia"); }
            public bool IsTelefonNull() { return IsNull("Telefon"); }
            public bool IsFaxNull() { return IsNull("Fax"); }

            public EntitatRow EntitatRow { get { return Parent<EntitatRow>("Entitat_BancsEntitats"); } }
        }
    }
}
