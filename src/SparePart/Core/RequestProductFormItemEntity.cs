using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件
    /// </summary>
    public class RequestProductFormItemEntity : FullAuditedEntity<long>, IMultiTenant
    {
        /// <summary>
        /// Request line. The form is complete only when every line is complete.
        /// </summary>
        public RequestProductFormItemEntity()
        {
        }

        public Guid? TenantId { get; set; }
        /// <summary>
        /// 领用单Guid
        /// </summary>
        public Guid RequestProductFormId { get; set; }
        /// <summary>
        /// 备件ProductSkuGuid
        /// </summary>
        public Guid ProductSkuId { get; set; }

        /// <summary>
        ///  备件Guid
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 备件名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 使用备件领用数量
        /// </summary>
        public decimal Num { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 已使用的数量
        /// </summary>
        public decimal CompletedNum { get; set; }

        /// <summary>
        /// 当前项是否已经领用完毕
        /// </summary>
        public virtual bool IsCompleted()
        {
            // Complete once fulfilled reaches requested; for example, Num 5 with CompletedNum 5 or
            // 6 gives true. A zero Num is complete from the start.
            return CompletedNum >= Num;
        }

        /// <summary>
        /// 仅仅手册映射用
        /// </summary>
        public virtual RequestProductFormEntity RequestProductFormEntity { get; set; }
    }
}
