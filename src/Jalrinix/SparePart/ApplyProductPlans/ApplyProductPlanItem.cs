using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.ApplyProductPlans
{
    /// <summary>
    /// 请领计划单项
    /// </summary>
    public class ApplyProductPlanItem : FullAuditedEntity<long>, IMultiTenant
    {
        /// <summary>
        /// Plan line. RequestProductFormId holds the owning ApplyProductPlan id, not a
        /// RequestProductFormEntity id.
        /// </summary>
        public ApplyProductPlanItem() { }



        public Guid? TenantId { get; set; }


        /// <summary>
        /// 请领单Guid
        /// </summary>
        public Guid RequestProductFormId { get; set; }
        /// <summary>
        /// 备件Guid
        /// </summary>
        public Guid ProductSkuId { get; set; }

        /// <summary>
        /// Product id is kept next to the SKU id, so lines can be grouped by product without
        /// loading the SKU.
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 备件名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Num { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
