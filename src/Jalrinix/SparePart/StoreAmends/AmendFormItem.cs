using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.SpareParts;
using SparePart.Core;
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreAmends
{/// <summary>
 /// 库存校正单明细
 /// </summary>
    public class AmendFormItem : Entity<Guid>, IMultiTenant
    {
        /// <summary>
        /// 租户
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 库存校正单ID
        /// </summary>
        public Guid FormId { get; set; }
        /// <summary>
        /// 库房ID
        /// </summary>
        public Guid RoomId { get; set; }
        /// <summary>
        /// 库架ID
        /// </summary>
        public Guid? ShelfId { get; set; }
        public Guid? ProductSkuId { get; set; }
        /// <summary>
        /// 商品Id
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string? ProductNo { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 商品规格型号
        /// </summary>
        public string? ProductSpec { get; set; }
        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime? ProductionDate { get; set; }
        /// <summary>
        /// 校正前数量
        /// </summary>
        public decimal BeforeNum { get; set; }
        /// <summary>
        /// 校正后数量
        /// </summary>
        public decimal AfterNum { get; set; }
        /// <summary>
        /// 偏差数量
        /// </summary>
        public decimal BiasNum { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        [MaxLength(20)]
        public string? Unit { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string? Remark { get; set; }
        /// <summary>
        /// Identity is the pair of FormId and ProductId, so a product may appear only once per
        /// correction form.
        /// </summary>
        public override object[] GetKeys()
        {
            return new object[] { FormId, ProductId };
        }

        protected AmendFormItem()
        {
        }
    }
}
