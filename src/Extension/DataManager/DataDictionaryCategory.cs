using System;
using Volo.Abp.Domain.Entities.Auditing;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.MultiTenancy;

namespace Extension.DataManager
{
    /// <summary>
    /// 数据字典的分类
    /// </summary>
    public class DataDictionaryCategory : FullAuditedEntity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataDictionaryCategory() : base() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        public DataDictionaryCategory(Guid id) : base(id) { }

        /// <summary>
        /// 多租户id
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 类别编码
        /// </summary>
        [Required]
        [StringLength(1,MinimumLength = 1)]
        public string CategoryCode { get; set; }

        /// <summary>
        /// 类别名称
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// 生成编码规则，每个等级的编码长度，如“234”,“3-2-2”
        /// </summary>
        [Required]
        public string LevelRule { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        [Required]
        public bool Enabled { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

    }

}
