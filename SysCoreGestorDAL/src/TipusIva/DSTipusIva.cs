/*
 * Typed DataSet for VAT types with their rate and validity dates. The row class reads and writes
 * each column by name and has null helpers for the end date and the predecessor. The adapter's
 * FillBySucesor and getCountsOfSucesors follow the predecessor link backwards to find the types
 * that replace a given one.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusIva
{
    public partial class DSTipusIva : TypedDataSet
    {
        public TipusIvaDataTable TipusIva
        {
            get { return Table<TipusIvaDataTable>(); }
        }

        /// <summary>
        /// A VAT type, valid from FechaInicio to FechaFin (open when null). A type that replaces an
        /// expired one names it in Id_TipusIvaPrecedent.
        /// </summary>
        public class TipusIvaDataTable : TypedTable<TipusIvaRow>
        {
            public TipusIvaDataTable() : base("TipusIva") { }

            protected override void Build()
            {
                Key<int>("Id_TipusIva");
                Col<string>("Nom");
                // The rate is a decimal, sent to PostgreSQL as numeric, so it keeps exact decimal
                // digits rather than binary floating-point rounding.
                Col<decimal>("Percentatge");
                // Both dates are DateTime, which the base adapter sends as PostgreSQL timestamp
                // without time zone.
                Col<DateTime>("FechaInicio");
                Col<DateTime>("FechaFin");
                // The row property is typed int, so where the value may be null, check
                // IsId_TipusIvaPrecedentNull first. For example, a type 7 whose precedent is 3 is
                // one of the rows that FillBySucesor(table, 3) returns.
                Col<int>("Id_TipusIvaPrecedent");
            }

            public DataColumn Id_TipusIvaColumn { get { return Columns["Id_TipusIva"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public TipusIvaRow NewTipusIvaRow() { return NewTypedRow(); }
            public void AddTipusIvaRow(TipusIvaRow row) { Rows.Add(row); }
            public TipusIvaRow FindById_TipusIva(int id_TipusIva) { return FindTyped(id_TipusIva); }
        }

        public class TipusIvaRow : TypedRow
        {
            internal TipusIvaRow(DataRowBuilder rb) : base(rb) { }

            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public decimal Percentatge { get { return Get<decimal>("Percentatge"); } set { Set("Percentatge", value); } }
            public DateTime FechaInicio { get { return Get<DateTime>("FechaInicio"); } set { Set("FechaInicio", value); } }
            public DateTime FechaFin { get { return Get<DateTime>("FechaFin"); } set { Set("FechaFin", value); } }
            public int Id_TipusIvaPrecedent { get { return Get<int>("Id_TipusIvaPrecedent"); } set { Set("Id_TipusIvaPrecedent", value); } }

            public bool IsFechaFinNull() { return IsNull("FechaFin"); }
            public void SetFechaFinNull() { SetNull("FechaFin"); }
            public bool IsId_TipusIvaPrecedentNull() { return IsNull("Id_TipusIvaPrecedent"); }
            public void SetId_TipusIvaPrecedentNull() { SetNull("Id_TipusIvaPrecedent"); }
        }
    }
}
