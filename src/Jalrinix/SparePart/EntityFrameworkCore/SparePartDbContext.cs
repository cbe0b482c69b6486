/*
 * EF Core model for the inventory module. OnModelCreating sets the composite keys, the child
 * collections, the unique code indexes and the table names. The unique indexes on product,
 * supplier and factory codes guard codes that are produced from row counts. Every table name is
 * the prefix plus the entity's class name, so renaming a class renames its table.
 */
using Extension.DataManager;
using Jalrinix.SparePart.ApplyProductPlans;
using Jalrinix.SparePart.Factories;
using Jalrinix.SparePart.Inventories;
using Jalrinix.SparePart.Products.ProductCategories;
using Jalrinix.SparePart.Products.ProductDevices;
using Jalrinix.SparePart.Products.Products;
using Jalrinix.SparePart.Products.ProductSkus;
using Jalrinix.SparePart.Products.ProductTags;
using Jalrinix.SparePart.Products.ProductWarnings;
using Jalrinix.SparePart.Purchase;
using Jalrinix.SparePart.RequestProductForms;
using Jalrinix.SparePart.StoreFroms;
using Jalrinix.SparePart.StoreRoomAreas;
using Jalrinix.SparePart.StoreRooms;
using Jalrinix.SparePart.StoreRoomWarnings;
using Jalrinix.SparePart.Suppliers;
using Jalrinix.SparePart.Tags;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.SparePart.EntityFrameworkCore
{
    /// <summary>
    /// 库存数据库上下文. Tables are named with <see cref="SparePartConsts.DbTablePrefix"/>.
    /// </summary>
    public class SparePartDbContext : AbpDbContext<SparePartDbContext>
    {
        public SparePartDbContext(DbContextOptions<SparePartDbContext> options) : base(options)
        {
        }

        public DbSet<DataDictionary> DataDictionaries { get; set; }
        public DbSet<DataDictionaryCategory> DataDictionaryCategories { get; set; }
        public DbSet<StoreProductEntity> StoreProducts { get; set; }
        public DbSet<Tag> Tags { get; set; }
        public DbSet<ProductWarningSetting> ProductWarningSettings { get; set; }
        public DbSet<StoreRoomWarning> StoreRoomWarnings { get; set; }
        public DbSet<ProductDevice> ProductDevices { get; set; }
        public DbSet<ProductSku> ProductSkus { get; set; }
        public DbSet<ProductCategoryStock> ProductCategoryStocks { get; set; }
        public DbSet<FactoryEntity> Factories { get; set; }
        public DbSet<FactoryPropertyEntity> FactoryProperties { get; set; }
        public DbSet<Supplier> Suppliers { get; set; }
        public DbSet<StoreFormEntity> StoreForms { get; set; }
        public DbSet<StoreFormItemEntity> StoreFormItems { get; set; }
        public DbSet<InventoryEntity> Inventories { get; set; }
        public DbSet<RequestProductFormEntity> RequestProductForms { get; set; }
        public DbSet<RequestProductFormItemEntity> RequestProductFormItems { get; set; }
        public DbSet<ApplyProductPlan> ApplyProductPlans { get; set; }
        public DbSet<ApplyProductPlanItem> ApplyProductPlanItems { get; set; }
        public DbSet<StoreRoom> StoreRooms { get; set; }
        public DbSet<StoreRoomAdministrator> StoreRoomAdministrators { get; set; }
        public DbSet<StoreRoomArea> StoreRoomAreas { get; set; }
        public DbSet<PurchaseApplay> PurchaseApplays { get; set; }
        public DbSet<PurchaseApplayItem> PurchaseApplayItems { get; set; }
        public DbSet<PurchaseApplayBusiness> PurchaseApplayBusinesses { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            // ABP's base configuration runs first; the settings below then override it.
            base.OnModelCreating(builder);

            // Keys that the entities give through GetKeys.
            builder.Entity<ProductTag>().HasKey(x => new { x.TagId, x.ProductId });
            // One row per area and category code; a repeated pair is rejected on save.
            builder.Entity<StoreRoomAreaCategory>().HasKey(x => new { x.RoomAreaId, x.CategoryCode });
            // One item per application and product, so a product appears at most once in an
            // application.
            builder.Entity<PurchaseApplayItem>().HasKey(x => new { x.ApplayId, x.ProductId });
            // One row per application and business; a repeated pair is rejected on save.
            builder.Entity<PurchaseApplayBusiness>().HasKey(x => new { x.ApplayId, x.BusinessId });

            // WithOne() has no back-navigation, so the children are reached only through these
            // collections, joined by ProductId.
            builder.Entity<StoreProductEntity>().HasMany(x => x.Tags).WithOne().HasForeignKey(x => x.ProductId);
            builder.Entity<StoreProductEntity>().HasMany(x => x.WarningSettings).WithOne().HasForeignKey(x => x.ProductId);
            // Area categories hang off their area through RoomAreaId.
            builder.Entity<StoreRoomArea>().HasMany(x => x.ProductCategories).WithOne().HasForeignKey(x => x.RoomAreaId);

            // Codes come from a row count: of two units of work that read the same count, the
            // second one's save fails here instead of storing the code twice.
            builder.Entity<StoreProductEntity>().HasIndex(x => x.ProductCode).IsUnique();
            // Supplier codes are unique for the same reason as product codes.
            builder.Entity<Supplier>().HasIndex(x => x.SupplierCode).IsUnique();
            // Factory codes come from a count that includes deleted factories, so the index also
            // rejects a code taken by a deleted row.
            builder.Entity<FactoryEntity>().HasIndex(x => x.FactoryCode).IsUnique();

            // This runs last so every entity gets the prefix, including those configured above.
            // For example StoreProductEntity maps to the prefix followed by "StoreProductEntity".
            foreach (var entityType in builder.Model.GetEntityTypes())
            {
                entityType.SetTableName(SparePartConsts.DbTablePrefix + entityType.ClrType.Name);
            }
        }
    }
}
