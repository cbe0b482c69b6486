using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件操作记录
    /// </summary>
    public class SparePartOperateRecord : FullAuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// Operation log row. One row per stock movement on a product.
        /// </summary>
        public SparePartOperateRecord()
        {

        }
        public SparePartOperateRecord(Guid id):base(id)
        {

        }
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 备件id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public InventoryOperateTypeEnum InventoryOperateType { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Count { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 处理时间
        /// </summary>
        public DateTime HandleTime { get; set; }

        /// <summary>
        /// 经手人
        /// </summary>
        public Guid? Operator { get; set; }
        /// <summary>
        /// 经手人名称
        /// </summary>
        public string OperateName { get; set; }


    }
}
