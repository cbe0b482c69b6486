using Jalrinix.SparePart.SpareParts;
using SparePart.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreAmends
{/// <summary>
 /// 库存校正单
 /// </summary>
    public class AmendForm : FullAuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public StoreAmendTypeEnum AmendType { get; set; }
        /// <summary>
        /// 不为空：药品校正
        /// </summary>
        public Guid? RoomId { get; set; }
        /// <summary>
        /// 处理人ID
        /// </summary>
        public Guid? OperatorId { get; set; }
        /// <summary>
        /// 处理人姓名
        /// </summary>
        public string? OperatorName { get; set; }
        /// <summary>
        /// 出库单ID
        /// </summary>
        public Guid InOutFormId { get; set; }
        /// <summary>
        /// 批次=单据Id
        /// </summary>
        public string? Batch { get; set; }
        /// <summary>
        /// 上班状态：0待上班 1已上班  
        /// </summary>
        public int? Status { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string? Remark { get; set; }
        /// <summary>
        /// 单据明细
        /// </summary>
        [ForeignKey("FormId")]
        public virtual ICollection<AmendFormItem> Items { get; set; }

        /// <summary>
        /// Protected parameterless constructor, used for materialization. New instances must come
        /// through a derived or mapping path.
        /// </summary>
        protected AmendForm()
        {
        }
    }
}
