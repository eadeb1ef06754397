/*
 * Holds a product's id and name as a plain settable data object.
 */
namespace BelreNo
{
    public class ProductShareQuota
    {
        #region Properties

        public string ProductId { get; set; }

        public string ProductName { get; set; }

        #endregion

        #region Construtor

        public ProductShareQuota()
        {

        }

        #endregion
    }
}
