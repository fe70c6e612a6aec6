/*
 * Typed tables and rows for sales reps: the editable Comercials table, keyed by Id_Comercial, and
 * the ComercialsVista list, both reached through accessors on DSEntitats. Rows read and write
 * columns by the name strings declared in Build, and the list's rows expose getters only.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Entitats
{
    /// <summary>Sales reps and their list.</summary>
    public partial class DSEntitats
    {
        public ComercialsDataTable Comercials { get { return Table<ComercialsDataTable>(); } }
        public ComercialsVistaDataTable ComercialsVista { get { return Table<ComercialsVistaDataTable>(); } }

        public class ComercialsDataTable : TypedTable<ComercialsRow>
        {
            public ComercialsDataTable() : base("Comercials") { }

            protected override void Build()
            {
                // This is the Key column FindById_Comercial searches; the id is long, while
                // Id_TipusComercial is int.
                Key<long>("Id_Comercial");
                Col<long>("Id_Entitat");
                Col<DateTime>("DataAlta");
                Col<int>("Id_TipusComercial");
            }

            public DataColumn Id_ComercialColumn { get { return Columns["Id_Comercial"]; } }

            public ComercialsRow NewComercialsRow() { return NewTypedRow(); }
            public void AddComercialsRow(ComercialsRow row) { Rows.Add(row); }
            public ComercialsRow FindById_Comercial(long Id_Comercial) { return FindTyped(Id_Comercial); }
        }

        public class ComercialsRow : TypedRow
        {
            internal ComercialsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Comercial { get { return Get<long>("Id_Comercial"); } set { Set("Id_Comercial", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public DateTime DataAlta { get { return Get<DateTime>("DataAlta"); } set { Set("DataAlta", value); } }
            public int Id_TipusComercial { get { return Get<int>("Id_TipusComercial"); } set { Set("Id_TipusComercial", value); } }

            /// <summary>
            /// Id_TipusComercial is an int property and cannot return null, so test it here before
            /// reading it.
            /// </summary>
            public bool IsId_TipusComercialNull() { return IsNull("Id_TipusComercial"); }
        }

        /// <summary>Read-only: the sales reps' list (view "ComercialsVista").</summary>
        public class ComercialsVistaDataTable : TypedTable<ComercialsVistaRow>
        {
            public ComercialsVistaDataTable() : base("ComercialsVista") { }

            protected override void Build()
            {
                // Id_Comercial is not a Key here, so the list offers no find by id.
                Col<long>("Id_Comercial");
                Col<long>("Id_Entitat");
                Col<string>("NomFiscal");
                Col<string>("NomComercial");
                Col<string>("DNI");
                Col<string>("Observacions");
                // This column is named DataAltaEntitat, not DataAlta as in Comercials, so code
                // reading the list by name must use this spelling.
                Col<DateTime>("DataAltaEntitat");
            }

            public DataColumn Id_ComercialColumn { get { return Columns["Id_Comercial"]; } }
            public DataColumn NomFiscalColumn { get { return Columns["NomFiscal"]; } }
        }

        public class ComercialsVistaRow : TypedRow
        {
            internal ComercialsVistaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Three of the seven columns have typed getters; the others are read by name through
            /// the row's indexer.
            /// </summary>
            public long Id_Comercial { get { return Get<long>("Id_Comercial"); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } }
            public string NomFiscal { get { return Get<string>("NomFiscal"); } }
        }
    }
}
