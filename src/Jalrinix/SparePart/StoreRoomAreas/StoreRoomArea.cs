/*
 * Models a storage area inside a room, arranged as a tree by LevelCode. Each level adds a segment
 * of LevelCodeLength characters, so the code length divided by 3 gives the depth. Areas link to
 * product category codes through StoreRoomAreaCategory rows, and both constructors create an empty
 * category collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.StoreRoomAreas;

public class StoreRoomArea : FullAuditedEntity<Guid>, IMultiTenant
{
    /// <summary>
    /// 层级编码长度
    /// </summary>
    public const int LevelCodeLength = 3;
    
    public StoreRoomArea()
    {
        ProductCategories = new Collection<StoreRoomAreaCategory>();
    }

    /// <summary>
    /// 初始化库区实体
    /// </summary>
    /// <param name="id"></param>
    public StoreRoomArea(Guid id) : base(id)
    {
        ProductCategories = new Collection<StoreRoomAreaCategory>();
    }

    /// <summary>
    /// 租户Id
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// 仓房Id
    /// </summary>
    public Guid RoomId { get; set; }

    /// <summary>
    /// 库区名称
    /// </summary>
    [Required] [StringLength(200)] public string AreaName { get; set; }

    /// <summary>
    /// 库区编码
    /// </summary>
    [StringLength(200)]
    public string AreaCode { get; set; }

    /// <summary>
    /// 层级编码
    /// </summary>
    [StringLength(500)]
    public string LevelCode { get; set; }

    /// <summary>
    /// 层级
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 商品分类
    /// </summary>
    public virtual ICollection<StoreRoomAreaCategory> ProductCategories { get; set; }

    /// <summary>
    /// 添加商品分类
    /// </summary>
    /// <param name="productCategoryCode">商品分类编码</param>
    /// <returns></returns>
    public virtual StoreRoomArea AddProductCategory(string productCategoryCode)
    {
        // The duplicate check sees only the categories already in the collection. For an area read
        // from the database, its categories must be loaded (for example with IncludeDetails) for
        // repeats to be caught. A repeated code leaves the collection unchanged.
        if (ProductCategories.Any(x => x.CategoryCode == productCategoryCode))
        {
            return this;
        }

        ProductCategories.Add(new StoreRoomAreaCategory(Id, productCategoryCode));
        return this;
    }
}
