/*
 * Builds a product filter from a comma-separated tag string. Every term must appear as a substring
 * in the name of at least one of the product's tags, and a blank string matches all products.
 */
using Jalrinix.SparePart.Products.Products;
using System;
using System.Linq;
using System.Linq.Expressions;
using Volo.Abp.Specifications;
using static System.String;

namespace Jalrinix.SparePart.Products.ProductTags
{
    public class ProductTagsSpecification : Specification<StoreProductEntity>
    {
        public ProductTagsSpecification(string tags)
        {
            Tags = tags;
        }

        public string Tags { get; set; }

        public override Expression<Func<StoreProductEntity, bool>> ToExpression()
        {
            if (Tags.IsNullOrWhiteSpace())
            {
                return True();
            }

            var sTags = Tags.Split(',');
            Expression<Func<StoreProductEntity, bool>> expression = True();
            foreach (var item in sTags)
            {
                // Each term is ANDed onto the expression. Terms are not trimmed, so "a, b"
                // searches for " b", and an empty segment such as the middle of "a,,b" matches any
                // product that has at least one tag.
                expression = expression.And(x => (x.Tags.Where(t => t.Tag.Name.Contains(item))).Any());
            }

            return expression;
        }

        private Expression<Func<StoreProductEntity, bool>> True()
        {
            return o => true;
        }
    }
}
