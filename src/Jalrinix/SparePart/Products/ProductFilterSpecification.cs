/*
 * Builds a query predicate over products that matches a free-text filter, or matches every product
 * when the filter is blank.
 */
using Volo.Abp.Specifications;
using System.Linq.Expressions;
using SparePart.Core;
using System;

namespace Jalrinix.SparePart.Products
{
    public class ProductFilterSpecification:Specification<StoreProductEntity>
    {
        public ProductFilterSpecification(string filter)
        {
            Filter= filter;
        }

        public string Filter { get; set; }
        public override Expression<Func<StoreProductEntity, bool>> ToExpression()
        {
            if (Filter.IsNullOrWhiteSpace())
            {
                return o => true;
            }
            else
            {
                // Substring match on name or code, or on category or factory name when those are
                // non-blank; for example filter "bolt" matches a product whose factory name
                // contains "bolt".
                return o => o.ProductName.Contains(Filter) || o.ProductCode.Contains(Filter) || (!string.IsNullOrWhiteSpace(o.CategoryName) && o.CategoryName.Contains(Filter)) || (!string.IsNullOrWhiteSpace(o.FactoryName) && o.FactoryName.Contains(Filter));
            }
        }
    }
}
