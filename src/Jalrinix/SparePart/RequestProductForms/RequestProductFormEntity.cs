/*
 * Models a product request form as a tenant-scoped, fully audited aggregate root with a Guid key.
 * It owns its item lines through the RequestProductFormId foreign key. Callers create it empty,
 * with a given id, or as a copy of another form, and can assign its form code only through
 * SetCode. PublishDistributedEventData flattens the header and each item into a ReceiveApplayEto
 * and queues it on the aggregate. IsCompleted and the event both read the item collection, so
 * queries that need them should load it through the IncludeDetails extension.
 */
using Volo.Abp.Domain.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Jalrinix.SparePart.Purchase;
using SparePart.Core;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Jalrinix.SparePart.RequestProductForms;

public class RequestProductFormEntity : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    #region
    /// <summary>
    /// Backing store for SignFileId; the property reads and writes it with no checks.
    /// </summary>
    private string _signFileId;
    #endregion

    public RequestProductFormEntity()
    {
    }
    public RequestProductFormEntity(Guid id)
        : base(id)
    {
    }
    /// <summary>
    /// Copies only Title, requester id and name, request date, State, Remark, AcceptUser, RoomId,
    /// RequestImages, SignFileId and TenantId. Code, FormType, the organisation fields, the
    /// workflow ids, the business fields and the items keep their defaults, and the key comes from
    /// id, not from input.
    /// </summary>
    public RequestProductFormEntity(Guid id, RequestProductFormEntity input)
        : base(id)
    {
        Title = input.Title;
        RequestUserId = input.RequestUserId;
        RequestUserName = input.RequestUserName;
        RequestDate = input.RequestDate;
        State = input.State;
        Remark = input.Remark;
        AcceptUser = input.AcceptUser;
        RoomId = input.RoomId;
        RequestImages = input.RequestImages;
        SignFileId = input.SignFileId;
        TenantId = input.TenantId;
    }

    public Guid? TenantId { get; set; }

    public string Title { get; set; }


    public string Code { get; private set; }

    /// <summary>
    /// Code has a private setter, so this virtual method is the only way to change it from outside,
    /// and a derived entity can override it.
    /// </summary>
    public virtual void SetCode(string code)
    {
        Code = code;
    }

    /// <summary>
    /// 请求部门ID
    /// </summary>
    public Guid? RequestOrganizationUnitId { get; set; }
    /// <summary>
    /// 请求部门名称
    /// </summary>
    public string? RequestOrganizationUnitName { get; set; }
    /// <summary>
    /// 请求人Id
    /// </summary>
    public Guid? RequestUserId { get; set; }
    /// <summary>
    /// 请求人姓名
    /// </summary>
    public string? RequestUserName { get; set; }
    /// <summary>
    /// 请求时间
    /// </summary>
    public DateTime RequestDate { get; set; }
    /// <summary>
    /// 单据类型：0生产领用 1操作间请求药库送药 2操作间退料
    /// </summary>
    public RequestFormTypeEnum FormType { get; set; }
    /// <summary>
    /// 单据状态
    /// </summary>
    public RequestProductFormStateEnum State { get; set; }
    /// <summary>
    /// 接收人
    /// </summary>
    public string? AcceptUser { get; set; }
    /// <summary>
    /// 所属库房ID
    /// </summary>
    public Guid? RoomId { get; set; }
    /// <summary>
    /// 对应库房ID（如操作间请求药库送药），在送药时赋值
    /// </summary>
    public Guid? ToRoomId { get; set; }
    /// <summary>
    /// 工作流模板Id
    /// </summary>
    [StringLength(200)]
    public string? WorkflowTemplateId { get; set; }
    /// <summary>
    /// 工作流实例模板Id
    /// </summary>
    [StringLength(200)]
    public string WorkflowTemplateInstanceId { get; set; }
    /// <summary>
    /// 使用地点
    /// </summary>
    public string? UserPlace { get; set; }
    /// <summary>
    /// 拒绝理由
    /// </summary>
    public string? CancelRemark { get; set; }
    /// <summary>
    /// 备注
    /// </summary>
    public string? Remark { get; set; }
    /// <summary>
    /// 图片
    /// </summary>
    public string? RequestImages { get; set; }
    /// <summary>
    /// 业务类型: code: business_order_type
    /// </summary>
    public virtual int? BusinessType { get; set; }

    /// <summary>
    /// 业务单号
    /// </summary>
    public virtual string? BusinessNo { get; set; }

    /// <summary>
    /// 业务名称
    /// </summary>
    public virtual string? BusinessName { get; set; }

    /// <summary>
    /// 计划使用时间
    /// </summary>
    public virtual DateTime? PlanUseTime { get; set; }
    /// <summary>
    /// 船坞编号
    /// </summary>
    public virtual string DockNo { get; set; }
    /// <summary>
    /// 签名文件
    /// </summary>
    public string SignFileId
    {
        get => _signFileId;
        set => _signFileId = value;
    }
    /// <summary>
    /// Returns without queueing anything when the items are null or empty. roomCode and roomName
    /// come from the caller, since the entity stores only RoomId. AddDistributedEvent queues the
    /// event on the aggregate, and ABP publishes it when the aggregate is saved, not at this call.
    /// </summary>
    public void PublishDistributedEventData(string roomCode, string roomName)
    {
        if (RequestProductFormItems == null || RequestProductFormItems.Count == 0)
        {
            return;
        }
        List<ReceiveApplayItemEto> items = new List<ReceiveApplayItemEto>();
        foreach (var item in RequestProductFormItems)
        {
            // ProductCode becomes ProductNo and Num becomes ApplayNumber; CompletedNum is not
            // sent.
            items.Add(new ReceiveApplayItemEto
            {
                ProductId = item.ProductId,
                ProductNo = item.ProductCode,
                ProductName = item.ProductName,
                ProductSpec = item.ProductSpec,
                ApplayNumber = item.Num,
                Remark = item.Remark
            });
        }
        // Code becomes ApplayNo, Title becomes ApplayName, and the requesting organisation unit
        // becomes the department, so ApplayNo is filled only if SetCode ran before this call.
        this.AddDistributedEvent(new ReceiveApplayEto
        {
            Id = this.Id,
            TenantId = this.TenantId,
            ApplayNo = this.Code,
            ApplayName = this.Title,
            RoomId = this.RoomId,
            RoomCode = roomCode,
            RoomName = roomName,
            DepartmentId = this.RequestOrganizationUnitId,
            DepartmentName = this.RequestOrganizationUnitName,
            ApplayDate = this.RequestDate,
            PlanUseTime = this.PlanUseTime,
            UserPlace = this.UserPlace,
            BusinessType = this.BusinessType,
            BusinessNo = this.BusinessNo,
            BusinessName = this.BusinessName,
            ApplayUserId = this.RequestUserId,
            ApplayUserName = this.RequestUserName,
            Remark = this.Remark,
            Items = items
        });
    }
    /// <summary>
    /// 领用单明细
    /// </summary>
    [ForeignKey("RequestProductFormId")]
    public virtual ICollection<RequestProductFormItemEntity> RequestProductFormItems { get; set; }

    public virtual bool IsCompleted()
    {
        // True only when each item's IsCompleted holds, which in the item class means CompletedNum
        // is at least Num. An empty collection gives true, and a null collection (items not
        // loaded) makes All throw ArgumentNullException.
        return RequestProductFormItems.All(x => x.IsCompleted());
    }
}

public static class RequestProductFormEntityExtensions
{
    /// <summary>
    /// Eager-loads the item lines with EF Core Include when includeDetails is true; with false the
    /// query is returned unchanged.
    /// </summary>
    public static IQueryable<RequestProductFormEntity> IncludeDetails(this IQueryable<RequestProductFormEntity> query, bool includeDetails = true)
    {
        if (!includeDetails)
        {
            return query;
        }
        return query.Include(x => x.RequestProductFormItems);
    }
}
