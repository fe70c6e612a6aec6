namespace Sys.CoreGestor.Common.Utility
{
    /// <summary>Constants the screens name instead of bare numbers.</summary>
    public static class Constant
    {
        public static class EnumAccions
        {
            /// <summary>Values of FacturesVenda.EstatFactura (see Document's list of invoice states).</summary>
            public enum EstatFactura
            {
                Cap = 0,
                ParcialmentPagada = 1,
                Pagada = 2
            }
        }
    }
}
