/*
 * Join entity that links a product to a tag, with a navigation to the Tag and a composite key in
 * place of a single id.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.SparePart.Products
{
    public class ProductTag : Entity
    {
        private ProductTag() { }
        public ProductTag(System.Guid productId, System.Guid tagId)
        {
            ProductId = productId;
            TagId = tagId;
        }
        public virtual System.Guid ProductId { get; set; }
        public virtual System.Guid TagId { get; set; }

        public virtual Tags.Tag Tag { get; set; }

        /// <summary>
        /// The key is TagId followed by ProductId, so each product-tag pair identifies one link.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[]
            {
                TagId,
                ProductId
            };
        }
    }
}
