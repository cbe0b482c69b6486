/*
 * Defines an area within a room, with a hierarchical LevelCode and Level, and the product category
 * codes assigned to it. AddProductCategory keeps at most one StoreRoomAreaCategory per category
 * code. SparePartExtensions.IncludeDetails lets queries eager-load that ProductCategories
 * collection through EF Core's Include. Both constructors start the collection empty, so
 * categories can be added before saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Jalrinix.SparePart.SparePart;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace SparePart.Core
{

    public static class SparePartExtensions
    {
        /// <summary>
        /// Returns the query unchanged when includeDetails is false, in which case this query does
        /// not load the categories. Otherwise it adds an Include of ProductCategories, so the
        /// categories come back with each area.
        /// </summary>
        public static IQueryable<StoreRoomArea> IncludeDetails(
            this IQueryable<StoreRoomArea> query,
            bool includeDetails = true)
        {
            if (!includeDetails)
            {
                return query;
            }

            return query
                .Include(x => x.ProductCategories);
        }
    }
    /// <summary>
    /// 机房级别
    /// </summary>
    public class StoreRoomArea : FullAuditedEntity<Guid>, IMultiTenant
    {
        public const int LevelCodeLength = 3;


        public StoreRoomArea()
        {
            ProductCategories = new Collection<StoreRoomAreaCategory>();
        }

        public StoreRoomArea(Guid id) : base(id)
        {
            ProductCategories = new Collection<StoreRoomAreaCategory>();
        }


        public Guid? TenantId { get; set; }
        /// <summary>
        /// 机房Guid
        /// </summary>
        public Guid RoomId { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        [Required]
        [StringLength(200)]
        public string AreaName { get; set; }
        /// <summary>
        /// 区域编码
        /// </summary>
        [StringLength(200)]
        public string AreaCode { get; set; }
        /// <summary>
        /// 层级编码😄010
        /// </summary>
        [StringLength(500)]
        public string LevelCode { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public int Level { get; set; }



        #region 外键

        /// <summary>
        /// 机房级别的商品分类集合
        /// </summary>
        public virtual ICollection<StoreRoomAreaCategory> ProductCategories { get; set; }

        #endregion

        public virtual StoreRoomArea AddProductCategory(string productCategoryCode)
        {
            // A code already present makes the call a no-op, so repeated calls with the same code
            // add only one row.
            if (ProductCategories.Any(x => x.CategoryCode == productCategoryCode))
            {
                return this;
            }

            // The new row takes this area's Id, so the area's Id must be set before categories are
            // added.
            ProductCategories.Add(new StoreRoomAreaCategory(this.Id, productCategoryCode));

            return this;
        }
    }
}
