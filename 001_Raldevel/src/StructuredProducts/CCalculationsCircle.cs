namespace StructuredProducts
{
    /// <summary>
    /// Calculations for circle payoffs (CCirclePayoff), reached through
    /// CCalculationsStructuredProducts.CalculationsCircle.
    /// </summary>
    public class CCalculationsCircle
    {
        #region Instance

        /// <summary>
        /// Singleton backing field.
        /// </summary>
        private static CCalculationsCircle Instance_;

        private CCalculationsCircle() { }

        public static CCalculationsCircle Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CCalculationsCircle();
                return Instance_;
            }
        }

        #endregion
    }
}
