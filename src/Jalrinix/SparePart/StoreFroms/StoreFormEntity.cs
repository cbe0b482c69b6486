/*
 * Defines a stock form: a header holding the form type, operator, request department, operation
 * time, remark and image fields, plus the item lines tied to it through the FormId foreign key. As
 * an ABP full-audited entity it carries creation, modification and soft-delete audit data, and
 * IMultiTenant lets ABP filter it by TenantId. Every constructor creates an empty item collection,
 * so StoreFormItems is not null on a newly built form. Forms read back through queries get their
 * items only when they are loaded, for example with IncludeDetails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using SparePart.Core;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreFroms;

public class StoreFormEntity : FullAuditedEntity<Guid>, IMultiTenant
{
    public StoreFormEntity()
    {
        StoreFormItems = new Collection<StoreFormItemEntity>();
    }

    public StoreFormEntity(Guid id) : base(id)
    {
        StoreFormItems = new Collection<StoreFormItemEntity>();
    }
    
    /// <summary>
    /// Builds a new form under the given id from the header fields of input. The item lines are not
    /// copied: the new form starts with its own empty collection.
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

    /// <summary>
    /// 租户Id
    /// </summary>
    public Guid? TenantId { get; set; }

    public string Title { get; set; }

    public string Batch { get; set; }

    /// <summary>
    /// 出入库类型
    /// </summary>
    public StoreFormOperateTypeEnum FormType { get; set; }

    /// <summary>
    /// 操作人Id
    /// </summary>
    public Guid? OperatorId { get; set; }

    /// <summary>
    /// 操作人名字
    /// </summary>
    public string OperatorName { get; set; }
    
    /// <summary>
    /// 申请部门Id
    /// </summary>
    public Guid? RequestOrganizationUnitId { get; set; }
    /// <summary>
    /// 申请部门
    /// </summary>
    public string RequestOrganizationUnitName { get; set; }
    
    /// <summary>
    /// 申请单Id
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
    /// 出入库单图片
    /// </summary>
    public string StoreFormImages { get; set; }

    /// <summary>
    /// 签收图片
    /// </summary>
    public string SignatureImages { get; set; }

    /// <summary>
    /// 仓库单项
    /// </summary>
    [ForeignKey("FormId")]
    public virtual ICollection<StoreFormItemEntity> StoreFormItems { get; set; }
}
