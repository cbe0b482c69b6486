/*
 * Holds a tenant-scoped stock form with its batch number, form type, operator, department, an
 * optional link to a request form by RequestFormId, remarks, image strings and its item rows.
 * Every constructor starts StoreFormItems as an empty Collection, so items can be added to a new
 * form without loading anything. The ForeignKey attribute naming FormId ties the collection to
 * StoreFormItemEntity.FormId, the item's key back to this form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 入库表单
    /// </summary>
    public class StoreFormEntity : FullAuditedEntity<Guid>, IMultiTenant
    {
        public StoreFormEntity()
        {
            StoreFormItems = new Collection<StoreFormItemEntity>();
        }

        /// <summary>
        /// Starts with the same empty collection as the parameterless constructor, and sets the
        /// given id through the base entity.
        /// </summary>
        public StoreFormEntity(Guid id) : base(id)
        {
            StoreFormItems = new Collection<StoreFormItemEntity>();
        }

        /// <summary>
        /// Copies Title, Batch, FormType, the operator id and name, OperationTime, the remark, both
        /// image fields and TenantId. The department fields and RequestFormId are not copied. The
        /// items start empty instead of being taken from input.
        /// </summary>
        public StoreFormEntity(Guid id, StoreFormEntity input) : base(id)
        {
            Title = input.Title;
            Batch = input.Batch;
            FormType = input.FormType;
            OperatorId = input.OperatorId;
            OperatorName = input.OperatorName;
            OperationTime = input.OperationTime;
            StoreFormRemark = input.StoreFormRemark;
            StoreFormImages = input.StoreFormImages;
            SignatureImages = input.SignatureImages;
            TenantId = input.TenantId;
            StoreFormItems = new Collection<StoreFormItemEntity>();
        }

        public Guid? TenantId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 入库单号
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// 表单类型
        /// </summary>
        public StoreFormOperateTypeEnum FormType { get; set; }

        /// <summary>
        /// 操作人Id
        /// </summary>
        public Guid? OperatorId { get; set; }
        /// <summary>
        /// 操作人名称
        /// </summary>
        public string OperatorName { get; set; }

        /// <summary>
        /// 操作人/領取人/借用人 所在部门guid
        /// </summary>
        public Guid? RequestOrganizationUnitId { get; set; }

        /// <summary>
        /// 操作人/領取人/借用人 所在部门Name
        /// </summary>
        public string RequestOrganizationUnitName { get; set; }

        /// <summary>
        /// 对应的请领表单guid
        /// </summary>
        public Guid? RequestFormId { get; set; }


        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperationTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string StoreFormRemark { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string StoreFormImages { get; set; }
        /// <summary>
        /// 签字图片
        /// </summary>
        public string SignatureImages { get; set; }

        /// <summary>
        /// 出入库表单集合
        /// </summary>
        [ForeignKey("FormId")]
        public virtual ICollection<StoreFormItemEntity> StoreFormItems { get; set; }
    }
}
