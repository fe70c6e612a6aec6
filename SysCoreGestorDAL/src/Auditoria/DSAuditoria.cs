/*
 * Defines a typed data set with one Auditoria table for audit entries. Build declares eighteen
 * columns, but AuditoriaRow gives typed access to only six of them. The table offers New and Add
 * helpers but no lookup by key. New entries are made with NewAuditoriaRow, filled through the row
 * properties and then added with AddAuditoriaRow.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Auditoria
{
    /// <summary>The audit entries of the company database: logins and price changes.</summary>
    public partial class DSAuditoria : TypedDataSet
    {
        public AuditoriaDataTable Auditoria { get { return Table<AuditoriaDataTable>(); } }

        public class AuditoriaDataTable : TypedTable<AuditoriaRow>
        {
            public AuditoriaDataTable() : base("Auditoria") { }

            protected override void Build()
            {
                // Only Id_Auditoria, DataAuditoria, TipusEvent, Descripcio, Id_Responsable and
                // Id_Article get properties on AuditoriaRow. Columns such as Taula, Camp,
                // ValorAnterior and ValorNou have no typed property.
                Key<long>("Id_Auditoria");
                Col<DateTime>("DataAuditoria");
                Col<string>("TipusEvent");
                Col<string>("Descripcio");
                Col<long>("Id_Responsable");
                Col<string>("Taula");
                Col<string>("Camp");
                Col<long>("Id_Article");
                Col<long>("Id_ArticleTarifa");
                Col<long>("Id_Taula");
                Col<int>("Id_GrupColor");
                Col<int>("Id_GrupColorBase");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Tarifa");
                Col<string>("ValorAnterior");
                Col<string>("ValorNou");
                Col<string>("Observacions");
            }

            public AuditoriaRow NewAuditoriaRow() { return NewTypedRow(); }
            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, so each row from
            /// NewAuditoriaRow must be added only once.
            /// </summary>
            public void AddAuditoriaRow(AuditoriaRow row) { Rows.Add(row); }
        }

        public class AuditoriaRow : TypedRow
        {
            internal AuditoriaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Auditoria { get { return Get<long>("Id_Auditoria"); } set { Set("Id_Auditoria", value); } }
            public DateTime DataAuditoria { get { return Get<DateTime>("DataAuditoria"); } set { Set("DataAuditoria", value); } }
            public string TipusEvent { get { return Get<string>("TipusEvent"); } set { Set("TipusEvent", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public long Id_Responsable { get { return Get<long>("Id_Responsable"); } set { Set("Id_Responsable", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }

            /// <summary>
            /// Id_Article is the only column with a null test on this row, and it has no matching
            /// setter.
            /// </summary>
            public bool IsId_ArticleNull() { return IsNull("Id_Article"); }
        }
    }
}
