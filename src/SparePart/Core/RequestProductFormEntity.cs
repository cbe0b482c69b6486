/*
 * Holds a tenant-scoped form for taking out spare parts. It records the requester, department,
 * room, workflow references, images and signature file id, plus its item rows. IsCompleted derives
 * completion from the items: each RequestProductFormItemEntity compares its CompletedNum with Num,
 * and the form counts as complete only when every item does. Code changes only through SetCode.
 * The copying constructor carries over a fixed subset of fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 备件请领表单
    /// </summary>
    public class RequestProductFormEntity : FullAuditedEntity<Guid>, IMultiTenant
    {
        public RequestProductFormEntity() { }
        public RequestProductFormEntity(Guid id) : base(id) { }

        /// <summary>
        /// Copies Title, the requester id and name, RequestDate, State, Remark, AcceptUser, RoomId,
        /// RequestImages, SignFileId and TenantId. Code, FormType, the department fields, ToRoomId,
        /// both workflow ids, UserPlace, CancelRemark and the items are left at their defaults.
        /// </summary>
        public RequestProductFormEntity(Guid id, RequestProductFormEntity input) : base(id)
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
        /// <summary>
        /// 表单标题
        /// </summary>
        public string Title { get; set; }
        public string Code { get; private set; }//code地址编码，用于快速检索
        /// <summary>
        /// This is the only way to change Code, whose setter is private. The value is stored as
        /// given.
        /// </summary>
        public virtual void SetCode(string code)
        {
            Code = code;
        }

        /// <summary>
        /// 领用人部门
        /// </summary>
        public Guid? RequestOrganizationUnitId { get; set; }

        /// <summary>
        /// 冗余字段，领用人部门名称
        /// </summary>
        public string RequestOrganizationUnitName { get; set; }

        /// <summary>
        /// 领用人
        /// </summary>
        public Guid? RequestUserId { get; set; }

        /// <summary>
        /// 冗余字段，领用人名称
        /// </summary>
        public string RequestUserName { get; set; }

        /// <summary>
        /// 领用日期
        /// </summary>
        public DateTime RequestDate { get; set; }

        /// <summary>
        ///单据类型，领用，报废...
        /// </summary>
        public RequestFormTypeEnum FormType { get; set; }

        /// <summary>
        /// 表单状态
        /// </summary>
        public RequestProductFormStateEnum State { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        public string AcceptUser { get; set; }

        /// <summary>
        /// 领取备件的机房Id
        /// </summary>
        public Guid? RoomId { get; set; }

        /// <summary>
        /// 需要导入到哪个机房
        /// </summary>
        public Guid? ToRoomId { get; set; }

        /// <summary>
        /// 需要使用的工作流模板id
        /// </summary>
        [StringLength(200)]
        public string WorkflowTemplateId { get; set; }

        /// <summary>
        /// 工作流实例id
        /// </summary>
        [StringLength(200)]
        public string WorkflowTemplateInstanceId { get; set; }

        /// <summary>
        /// 使用地点，冗余
        /// </summary>
        public string UserPlace { get; set; }

        public string CancelRemark { get; set; }
        /// <summary>
        /// 领用备件的备注
        /// </summary>
        public string Remark { get; set; }

        //备件图片相当关键数据，采用文件ID类表字段
        public string RequestImages { get; set; }//手机领用时拍照的图片

        //签名文件ID
        private string _signFileId;
        /// <summary>
        /// Backed by _signFileId with a plain get and set, so reading and writing behave exactly
        /// like an auto-property.
        /// </summary>
        public string SignFileId
        {
            get => _signFileId;
            set => _signFileId = value;
        }

        #region 外键
        /// <summary>
        /// 记录项集合
        /// </summary>
        [ForeignKey(nameof(RequestProductFormItemEntity.RequestProductFormId))]
        public virtual ICollection<RequestProductFormItemEntity> RequestProductFormItems { get; set; }

        #endregion


        /// <summary>
        /// 检测是否已经领用了所有，如果领用了所有那么状态改为已领用
        /// </summary>
        public virtual bool IsCompleted()
        {
            // The items must be loaded first, since no constructor fills RequestProductFormItems.
            // Example: two items, one with Num 5 and CompletedNum 5 and one with Num 2 and
            // CompletedNum 3, give true; lowering the first to CompletedNum 4 gives false. With no
            // items, All returns true, so an empty form counts as completed.
            return RequestProductFormItems.All(x => x.IsCompleted());
        }
    }
}
