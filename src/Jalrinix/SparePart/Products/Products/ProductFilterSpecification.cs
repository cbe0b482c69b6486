/*
 * Filters products by a free-text term. A product matches when the term is a substring of its
 * name, code, category name or factory name, and a blank term matches every product.
 */
using System;
using System.Linq.Expressions;
using Volo.Abp.Specifications;

namespace Jalrinix.SparePart.Products.Products
{
    public class ProductFilterSpecification : Specification<StoreProductEntity>
    {
        public ProductFilterSpecification(string filter)
        {
            Filter = filter;
        }

        public string Filter { get; set; }

        public override Expression<Func<StoreProductEntity, bool>> ToExpression()
        {
            if (Filter.IsNullOrWhiteSpace())
            {
                return o => true;
            }


            // Category and factory names are optional, so they are checked for blank before
            // Contains is called; name and code are not checked.
            return o =>
                o.ProductName.Contains(Filter) || o.ProductCode.Contains(Filter) ||
                (!string.IsNullOrWhiteSpace(o.CategoryName) && o.CategoryName.Contains(Filter)) ||
                (!string.IsNullOrWhiteSpace(o.FactoryName) && o.FactoryName.Contains(Filter));
        }
    }
}
