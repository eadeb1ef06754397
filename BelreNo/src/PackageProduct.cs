namespace BelreNo
{
    public class PackageProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string GroupIds { get; set; }
        public bool IsShareable { get; set; }
        public bool IsStoppable { get; set; }
        public bool IsTransferable { get; set; }
    }
}
