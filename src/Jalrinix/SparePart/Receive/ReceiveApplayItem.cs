/*
 * Holds one product line of a requisition: product identity and description, requested quantity as
 * decimal(18,2), an optional shelf and a remark. It is an audited, multi-tenant child tied to its
 * requisition through ApplayId, and it reports ApplayId with ProductId as its key rather than its
 * Guid Id.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Receive
{
    /// <summary>
    /// 领用申请明细
    /// </summary>
    public class ReceiveApplayItem : AuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户Id
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 领用申请Id
        /// </summary>
        public virtual Guid ApplayId { get; set; }

        /// <summary>
        /// 耗材商品Id
        /// </summary>
        public virtual Guid ProductId { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public virtual string ProductNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public virtual string ProductName { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public virtual string ProductSpec { get; set; }

        /// <summary>
        /// 申请数量
        /// </summary>
        [Column("ApplayNumber", TypeName = "decimal(18,2)")]
        public virtual decimal ApplayNumber { get; set; }

        /// <summary>
        /// 申请货架Id
        /// </summary>
        public virtual Guid? ShelfId { get; set; }

        /// <summary>
        /// 申请货架名称
        /// </summary>
        public virtual string ShelfName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark { get; set; }

        /// <summary>
        /// Because the key is ApplayId with ProductId, a product is expected once per requisition;
        /// a second line for the same product would present the same key.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] { ApplayId, ProductId };
        }

        /// <summary>
        /// Used by the ORM only.
        /// </summary>
        protected ReceiveApplayItem() { }

        /// <summary>
        /// ShelfId and ShelfName are not parameters, so they start null and must be set afterwards
        /// if a shelf applies.
        /// </summary>
        public ReceiveApplayItem(
            Guid id,
            Guid? tenantId,
            Guid applayId,
            Guid productId,
            string productNo,
            string productName,
            string productSpec,
            decimal applayNumber,           
            string remark            
        ) : base(id)
        {
            TenantId = tenantId;
            ApplayId = applayId;
            ProductId = productId;
            ProductNo = productNo;
            ProductName = productName;
            ProductSpec = productSpec;
            ApplayNumber = applayNumber;            
            Remark = remark;            
        }
    }
}
