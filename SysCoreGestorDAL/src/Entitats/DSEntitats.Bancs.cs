/*
 * Typed tables and rows for banks: the keyed Bancs table and the BancsVista list, both reached
 * through accessors on DSEntitats. Each table declares its columns in Build, and each row property
 * reads or writes a column by its name string. Those strings must match Build exactly, because a
 * mismatch only shows up at run time.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Entitats
{
    /// <summary>Banks and their list.</summary>
    public partial class DSEntitats
    {
        /// <summary>
        /// Both accessors go through Table&lt;T&gt;() instead of keeping fields of their own.
        /// </summary>
        public BancsDataTable Bancs { get { return Table<BancsDataTable>(); } }
        public BancsVistaDataTable BancsVista { get { return Table<BancsVistaDataTable>(); } }

        public class BancsDataTable : TypedTable<BancsRow>
        {
            public BancsDataTable() : base("Bancs") { }

            protected override void Build()
            {
                // Id_Banc is declared with Key, and it is the value FindById_Banc looks rows up
                // by. Note that Id_Banc is int while Id_Entitat is long.
                Key<int>("Id_Banc");
                Col<long>("Id_Entitat");
                Col<string>("Codi");
            }

            public DataColumn Id_BancColumn { get { return Columns["Id_Banc"]; } }

            public BancsRow NewBancsRow() { return NewTypedRow(); }
            /// <summary>
            /// Rows.Add only takes a row made by this table, so create it with NewBancsRow first;
            /// adding a row that belongs to another table throws.
            /// </summary>
            public void AddBancsRow(BancsRow row) { Rows.Add(row); }
            public BancsRow FindById_Banc(int Id_Banc) { return FindTyped(Id_Banc); }
        }

        public class BancsRow : TypedRow
        {
            /// <summary>
            /// The internal constructor stops code outside this assembly from building rows
            /// directly. Because the constructor takes a DataRowBuilder, the row is a DataRow, so
            /// columns without a property can still be read through the row's indexer.
            /// </summary>
            internal BancsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Banc { get { return Get<int>("Id_Banc"); } set { Set("Id_Banc", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public string Codi { get { return Get<string>("Codi"); } set { Set("Codi", value); } }

            public bool IsCodiNull() { return IsNull("Codi"); }
        }

        /// <summary>Read-only: the banks' list (view "BancsVista").</summary>
        public class BancsVistaDataTable : TypedTable<BancsVistaRow>
        {
            public BancsVistaDataTable() : base("BancsVista") { }

            protected override void Build()
            {
                // Id_Banc is a plain Col here, with no Key, which is why this list table has no
                // find method.
                Col<int>("Id_Banc");
                Col<long>("Id_Entitat");
                Col<string>("Codi");
                Col<string>("NomFiscal");
                Col<string>("NomComercial");
                Col<string>("DNI");
                Col<DateTime>("DataAlta");
            }

            public DataColumn Id_BancColumn { get { return Columns["Id_Banc"]; } }
            public DataColumn NomFiscalColumn { get { return Columns["NomFiscal"]; } }
        }

        public class BancsVistaRow : TypedRow
        {
            internal BancsVistaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// The properties are getters only, and they cover three of the seven columns; the rest
            /// are read by name.
            /// </summary>
            public int Id_Banc { get { return Get<int>("Id_Banc"); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } }
            public string NomFiscal { get { return Get<string>("NomFiscal"); } }
        }
    }
}
