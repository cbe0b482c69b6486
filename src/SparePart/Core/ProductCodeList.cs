/*
 * Maps a product, by ProductId with its name copied alongside, to one secondary code string.
 * Nothing here keeps codes unique per product.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{
    /// <summary>
    /// 商品二级码
    /// </summary>
    public class ProductCodeList : Entity<Guid>, IMultiTenant
    {
        public ProductCodeList() { }
        public ProductCodeList(Guid id) : base(id) { }

        public Guid ProductId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        public Guid? TenantId { get; set; }
    }
}
