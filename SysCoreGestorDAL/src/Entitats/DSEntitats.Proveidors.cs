/*
 * Typed tables and rows for suppliers and their colours, reached through accessors on DSEntitats.
 * The relations declared in InitRelations form a chain: an Entitat row is the parent of Proveidors
 * rows, each supplier is the parent of its ProveidorsGrupsColors rows, and each of those is the
 * parent of its RelacioGrupColorProveidorColor rows, all matched on equal id columns. Rows walk
 * this chain with Parent and Children using the relation's name, so each name must be spelled the
 * same in InitRelations and in the row methods. ProveidorsVista and LlistaProveidorsGrupsColors
 * hold list data and declare no relation.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Entitats
{
    /// <summary>Suppliers, their list, their colour groups and the colours they give in each group.</summary>
    public partial class DSEntitats
    {
        public ProveidorsDataTable Proveidors { get { return Table<ProveidorsDataTable>(); } }
        public ProveidorsVistaDataTable ProveidorsVista { get { return Table<ProveidorsVistaDataTable>(); } }
        public ProveidorsGrupsColorsDataTable ProveidorsGrupsColors { get { return Table<ProveidorsGrupsColorsDataTable>(); } }
        public RelacioGrupColorProveidorColorDataTable RelacioGrupColorProveidorColor { get { return Table<RelacioGrupColorProveidorColorDataTable>(); } }
        public LlistaProveidorsGrupsColorsDataTable LlistaProveidorsGrupsColors { get { return Table<LlistaProveidorsGrupsColorsDataTable>(); } }

        public class ProveidorsDataTable : TypedTable<ProveidorsRow>
        {
            public ProveidorsDataTable() : base("Proveidors") { }

            protected override void Build()
            {
                // Id_Proveidor is the Key FindById_Proveidor searches, and it is the parent value
                // that ProveidorsGrupsColors rows point to through their own Id_Proveidor.
                Key<long>("Id_Proveidor");
                Col<long>("Id_Entitat");
                Col<string>("CodiProveidor");
                Col<DateTime>("DataAlta");
                Col<short>("DiaPago1");
                Col<short>("DiaPago2");
                Col<short>("DiaPago3");
                Col<int>("Id_Tarifa");
                Col<int>("Id_FormaPagament");
                Col<int>("Id_TipusIva");
                Col<decimal>("Descompte1");
                Col<decimal>("Descompte2");
                Col<decimal>("Descompte3");
                Col<decimal>("DescomptePP");
                // Descompte1 to Descompte3, DescomptePP, Recarrec, NumeroClient and Comptabilitat
                // have no typed property on the row, so they are read and written by name through
                // the row's indexer.
                Col<decimal>("Recarrec");
                Col<string>("NumeroClient");
                Col<string>("Comptabilitat");
            }

            protected override void InitRelations()
            {
                // The parent column comes first and the child column second. Id_Entitat of the
                // "Entitat" table, found by name through Other, is the parent side, so that table
                // must be in the same data set and have an Id_Entitat column. EntitatRow passes
                // this relation's name to Parent.
                Relation("Entitat_Proveidors", Other("Entitat").Columns["Id_Entitat"], Columns["Id_Entitat"]);
            }

            public DataColumn Id_ProveidorColumn { get { return Columns["Id_Proveidor"]; } }

            public ProveidorsRow NewProveidorsRow() { return NewTypedRow(); }
            public void AddProveidorsRow(ProveidorsRow row) { Rows.Add(row); }
            public ProveidorsRow FindById_Proveidor(long Id_Proveidor) { return FindTyped(Id_Proveidor); }
        }

        public class ProveidorsRow : TypedRow
        {
            internal ProveidorsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public string CodiProveidor { get { return Get<string>("CodiProveidor"); } set { Set("CodiProveidor", value); } }
            public DateTime DataAlta { get { return Get<DateTime>("DataAlta"); } set { Set("DataAlta", value); } }
            public short DiaPago1 { get { return Get<short>("DiaPago1"); } set { Set("DiaPago1", value); } }
            public short DiaPago2 { get { return Get<short>("DiaPago2"); } set { Set("DiaPago2", value); } }
            public short DiaPago3 { get { return Get<short>("DiaPago3"); } set { Set("DiaPago3", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public int Id_FormaPagament { get { return Get<int>("Id_FormaPagament"); } set { Set("Id_FormaPagament", value); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }

            public bool IsCodiProveidorNull() { return IsNull("CodiProveidor"); }
            public bool IsDiaPago1Null() { return IsNull("DiaPago1"); }
            public bool IsDiaPago2Null() { return IsNull("DiaPago2"); }
            public bool IsDiaPago3Null() { return IsNull("DiaPago3"); }

            /// <summary>
            /// Follows "Entitat_Proveidors" up to the Entitat row whose Id_Entitat equals this
            /// supplier's.
            /// </summary>
            public EntitatRow EntitatRow { get { return Parent<EntitatRow>("Entitat_Proveidors"); } }
            /// <summary>
            /// Follows the relation declared in ProveidorsGrupsColorsDataTable down to every group
            /// link with this Id_Proveidor. For example, supplier 7 linked to colour groups 2 and 5
            /// gets an array of two rows.
            /// </summary>
            public ProveidorsGrupsColorsRow[] GetProveidorsGrupsColorsRows() { return Children<ProveidorsGrupsColorsRow>("Proveidors_ProveidorsGrupsColors"); }
        }

        /// <summary>Read-only: the suppliers' list (view "ProveidorsVista"), one row a supplier (rows merged in, as the wizard's supplier list, keep one per supplier); Nom is the trade name, else the fiscal one; Sitewww is the entity's WWW.</summary>
        public class ProveidorsVistaDataTable : TypedTable<ProveidorsVistaRow>
        {
            public ProveidorsVistaDataTable() : base("ProveidorsVista") { }

            protected override void Build()
            {
                // Unlike the other list tables in these files, Id_Proveidor is declared with Key
                // here, though this table still has no find method.
                Key<long>("Id_Proveidor");
                Col<long>("Id_Entitat");
                Col<string>("CodiProveidor");
                Col<string>("Nom");
                Col<string>("NomFiscal");
                Col<string>("NomComercial");
                Col<string>("DNI");
                Col<string>("Observacions");
                Col<string>("Sitewww");
                Col<DateTime>("DataAltaEntitat");
                Col<int>("Id_FormaPagament");
            }

            public DataColumn Id_ProveidorColumn { get { return Columns["Id_Proveidor"]; } }
            public DataColumn NomFiscalColumn { get { return Columns["NomFiscal"]; } }
        }

        public class ProveidorsVistaRow : TypedRow
        {
            internal ProveidorsVistaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } }
            /// <summary>
            /// Nom, NomFiscal and NomComercial all have getters, but only NomComercial has a null
            /// test, so check IsNomComercialNull before reading it.
            /// </summary>
            public string Nom { get { return Get<string>("Nom"); } }
            public string NomFiscal { get { return Get<string>("NomFiscal"); } }
            public string NomComercial { get { return Get<string>("NomComercial"); } }

            public bool IsNomComercialNull() { return IsNull("NomComercial"); }
        }

        public class ProveidorsGrupsColorsDataTable : TypedTable<ProveidorsGrupsColorsRow>
        {
            public ProveidorsGrupsColorsDataTable() : base("ProveidorsGrupsColors") { }

            protected override void Build()
            {
                // Each row links one supplier to one colour group id under its own long key; the
                // colours chosen for that link hang below it in RelacioGrupColorProveidorColor.
                Key<long>("Id_ProveidorsGrupsColors");
                Col<long>("Id_Proveidor");
                Col<int>("Id_GrupColors");
            }

            protected override void InitRelations()
            {
                // Makes Proveidors the parent on Id_Proveidor;
                // ProveidorsRow.GetProveidorsGrupsColorsRows reads this relation by its name.
                Relation("Proveidors_ProveidorsGrupsColors", Other("Proveidors").Columns["Id_Proveidor"], Columns["Id_Proveidor"]);
            }

            public DataColumn Id_ProveidorsGrupsColorsColumn { get { return Columns["Id_ProveidorsGrupsColors"]; } }

            public ProveidorsGrupsColorsRow NewProveidorsGrupsColorsRow() { return NewTypedRow(); }
            public void AddProveidorsGrupsColorsRow(ProveidorsGrupsColorsRow row) { Rows.Add(row); }
            public ProveidorsGrupsColorsRow FindById_ProveidorsGrupsColors(long Id_ProveidorsGrupsColors) { return FindTyped(Id_ProveidorsGrupsColors); }
        }

        public class ProveidorsGrupsColorsRow : TypedRow
        {
            internal ProveidorsGrupsColorsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ProveidorsGrupsColors { get { return Get<long>("Id_ProveidorsGrupsColors"); } set { Set("Id_ProveidorsGrupsColors", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            /// <summary>
            /// The colour group id is int, while the link and supplier ids are long.
            /// </summary>
            public int Id_GrupColors { get { return Get<int>("Id_GrupColors"); } set { Set("Id_GrupColors", value); } }

            /// <summary>
            /// Returns every colour row under this group link, found through the relation declared
            /// in RelacioGrupColorProveidorColorDataTable.
            /// </summary>
            public RelacioGrupColorProveidorColorRow[] GetRelacioGrupColorProveidorColorRows() { return Children<RelacioGrupColorProveidorColorRow>("ProveidorsGrupsColors_RelacioGrupColorProveidorColor"); }
        }

        public class RelacioGrupColorProveidorColorDataTable : TypedTable<RelacioGrupColorProveidorColorRow>
        {
            public RelacioGrupColorProveidorColorDataTable() : base("RelacioGrupColorProveidorColor") { }

            protected override void Build()
            {
                // Each row holds one colour, by its int Id_Color, under the group link given by
                // Id_ProveidorsGrupsColors.
                Key<long>("Id_GrupColorProveidorColor");
                Col<long>("Id_ProveidorsGrupsColors");
                Col<int>("Id_Color");
                // A new colour row starts with PerDefecte false rather than a database null, so
                // the bool property has a value to read.
                Col<bool>("PerDefecte").DefaultValue = false;
            }

            protected override void InitRelations()
            {
                // Makes ProveidorsGrupsColors the parent; GetRelacioGrupColorProveidorColorRows
                // and the ProveidorsGrupsColorsRow property below both use this relation by name.
                Relation("ProveidorsGrupsColors_RelacioGrupColorProveidorColor", Other("ProveidorsGrupsColors").Columns["Id_ProveidorsGrupsColors"], Columns["Id_ProveidorsGrupsColors"]);
            }

            public RelacioGrupColorProveidorColorRow NewRelacioGrupColorProveidorColorRow() { return NewTypedRow(); }
            public void AddRelacioGrupColorProveidorColorRow(RelacioGrupColorProveidorColorRow row) { Rows.Add(row); }
        }

        public class RelacioGrupColorProveidorColorRow : TypedRow
        {
            internal RelacioGrupColorProveidorColorRow(DataRowBuilder rb) : base(rb) { }

            public long Id_GrupColorProveidorColor { get { return Get<long>("Id_GrupColorProveidorColor"); } set { Set("Id_GrupColorProveidorColor", value); } }
            public long Id_ProveidorsGrupsColors { get { return Get<long>("Id_ProveidorsGrupsColors"); } set { Set("Id_ProveidorsGrupsColors", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public bool PerDefecte { get { return Get<bool>("PerDefecte"); } set { Set("PerDefecte", value); } }

            /// <summary>
            /// Goes up to the group link this colour belongs to; from there, Id_Proveidor gives the
            /// supplier.
            /// </summary>
            public ProveidorsGrupsColorsRow ProveidorsGrupsColorsRow { get { return Parent<ProveidorsGrupsColorsRow>("ProveidorsGrupsColors_RelacioGrupColorProveidorColor"); } }
        }

        /// <summary>Read-only: a supplier's colour groups with the group's name (view "LlistaProveidorsGrupsColors").</summary>
        public class LlistaProveidorsGrupsColorsDataTable : TypedTable<LlistaProveidorsGrupsColorsRow>
        {
            public LlistaProveidorsGrupsColorsDataTable() : base("LlistaProveidorsGrupsColors") { }

            protected override void Build()
            {
                // Has the same key and ids as ProveidorsGrupsColors plus the group's Nom. No
                // relation is declared, so these rows cannot be reached from ProveidorsRow.
                Key<long>("Id_ProveidorsGrupsColors");
                Col<long>("Id_Proveidor");
                Col<int>("Id_GrupColors");
                Col<string>("Nom");
            }

            public LlistaProveidorsGrupsColorsRow NewLlistaProveidorsGrupsColorsRow() { return NewTypedRow(); }
            public void AddLlistaProveidorsGrupsColorsRow(LlistaProveidorsGrupsColorsRow row) { Rows.Add(row); }
        }

        public class LlistaProveidorsGrupsColorsRow : TypedRow
        {
            internal LlistaProveidorsGrupsColorsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ProveidorsGrupsColors { get { return Get<long>("Id_ProveidorsGrupsColors"); } set { Set("Id_ProveidorsGrupsColors", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_GrupColors { get { return Get<int>("Id_GrupColors"); } set { Set("Id_GrupColors", value); } }
            /// <summary>
            /// Unlike the other list rows, this one has setters, so rows made with
            /// NewLlistaProveidorsGrupsColorsRow can be filled in memory.
            /// </summary>
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
        }
    }
}
