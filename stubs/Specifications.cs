// Stand-in for ABP's specifications (Volo.Abp.Specifications). Combining expressions (And) comes from
// Volo.Abp.Core's System.Linq.PredicateBuilder, which rebinds both sides to one parameter.
using System.Linq.Expressions;

namespace Volo.Abp.Specifications
{
    public abstract class Specification<T>
    {
        public abstract Expression<Func<T, bool>> ToExpression();
    }
}
