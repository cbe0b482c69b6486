/*
 * Join entity linking a product to a tag; it has no Id of its own, so GetKeys returns the pair of
 * TagId and ProductId as a composite key, and a product holds these rows in its Tags collection.
 */
using System;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Tags;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Specifications;
using static System.String;

namespace Jalrinix.SparePart.Products.ProductTags
{
    public class ProductTag : Entity
    {
        private ProductTag()
        {
        }

        public ProductTag(Guid productId, Guid tagId)
        {
            ProductId = productId;
            TagId = tagId;
        }

        public virtual Guid ProductId { get; set; }

        public virtual Guid TagId { get; set; }

        public virtual Tag Tag { get; set; }

        public override object[] GetKeys()
        {
            return new object[] { TagId, ProductId };
        }
    }
}
