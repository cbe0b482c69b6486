/*
 * Holds one product line of a purchase application: product identity and description, requested
 * quantity, quoted price, line total, an optional device and a remark. It is an audited,
 * multi-tenant child of the application through ApplayId, with the three amounts stored as
 * decimal(18,2). TotalAmount is passed in, not computed from ApplayNumber and ProductPrice. For 3
 * units at 12.50 a caller would pass 37.50, but nothing here checks it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Purchase
{
    /// <summary>
    /// 采购申请单明细
    /// </summary>
    public class PurchaseApplayItem : AuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户Id
        /// </summary>
        public virtual Guid? TenantId { get; set; }

        /// <summary>
        /// 采购申请Id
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
        /// 商品报价
        /// </summary>
        [Column("ProductPrice", TypeName = "decimal(18,2)")]
        public virtual decimal ProductPrice { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        [Column("TotalAmount", TypeName = "decimal(18,2)")]
        public virtual decimal TotalAmount { get; set; }

        /// <summary>
        /// 耗材设备Id
        /// </summary>
        public virtual Guid? DeviceId { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public virtual string DeviceNo { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public virtual string DeviceName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark { get; set; }

        /// <summary>
        /// Composite identity of ApplayId and ProductId. Two lines for the same product in one
        /// application share this key even though their Ids differ, so a product is expected at
        /// most once per application.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] { ApplayId, ProductId };
        }

        /// <summary>
        /// Used by the ORM only.
        /// </summary>
        protected PurchaseApplayItem() { }

        /// <summary>
        /// Copies each argument as given. DeviceId may be null for a line not tied to a device, in
        /// which case DeviceNo and DeviceName are likewise just what the caller passes.
        /// </summary>
        public PurchaseApplayItem(
            Guid id,
            Guid? tenantId,
            Guid applayId,
            Guid productId,
            string productNo,
            string productName,
            string productSpec,
            decimal applayNumber,
            decimal productPrice,
            decimal totalAmount,            
            Guid? deviceId,
            string deviceNo,
            string deviceName,            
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
            ProductPrice = productPrice;
            TotalAmount = totalAmount;
            DeviceId = deviceId;
            DeviceNo = deviceNo;
            DeviceName = deviceName;
            Remark = remark;            
        }
    }
}
