using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Numeracions.DSNumeracionsTableAdapters
{
    public class NumeracionsTableAdapter : TableAdapterBase<DSNumeracions.NumeracionsDataTable>
    {
        public NumeracionsTableAdapter() : base("Numeracions") { }

        /// <summary>In the order they were created, so the first series of a type is the oldest.</summary>
        public override int Fill(DSNumeracions.NumeracionsDataTable dataTable)
        {
            return FillQuery(dataTable, "SELECT * FROM " + From + " ORDER BY \"Id_Numeracio\"");
        }

        public int FillByNumeracio(DSNumeracions.NumeracionsDataTable dataTable, int Id_Numeracio)
        {
            return FillWhere(dataTable, "\"Id_Numeracio\" = @p0", Id_Numeracio);
        }

        /// <summary>How many documents were numbered from the series.</summary>
        public object getCountsOfChilds(int Id_Numeracio)
        {
            return Scalar("SELECT count(*) FROM \"Documents\" WHERE \"Id_Numeracio\" = @p0", Id_Numeracio);
        }
    }
}
