/*
 * Builds a product predicate from a comma-separated tag list, ANDing one clause per term so that a
 * product must match every term.
 */
using System.Linq.Expressions;
using System;
using Volo.Abp.Specifications;
using SparePart.Core;
using System.Linq;

namespace Jalrinix.SparePart.Products
{
    public class ProductTagsSpecification : Specification<StoreProductEntity>
    {
        public ProductTagsSpecification(string tags)
        {
            this.Tags = tags;
        }

        /// <summary>
        /// tags使用半角逗号隔开
        /// </summary>
        public string Tags { get; set; }

        public override Expression<Func<StoreProductEntity, bool>> ToExpression()
        {
            if (this.Tags.IsNullOrWhiteSpace())
            {
                return this.True();
            }
            else
            {
                var result = this.True();

                // Pieces are not trimmed, so "oil, filter" searches for " filter" with its leading
                // space.
                var arr = this.Tags.Split(",");
                foreach (var item in arr)
                {
                    // For each term a product needs at least one tag whose name contains it; with
                    // "oil,filter" a single tag named "oil filter" satisfies both terms. Each
                    // lambda captures its own loop item.
                    result = result.And(x=>x.Tags.Where(t=>t.Tag.Name.Contains(item)).Any());
                }
                return result;
            }
        }

        private Expression<Func<StoreProductEntity, bool>> True()
        {
            return o => true;
        }
    }
}
