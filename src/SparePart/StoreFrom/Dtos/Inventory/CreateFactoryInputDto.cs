/*
 * Input for creating a factory: its name, an optional tenant, and a property given by id and type.
 */
using System;

namespace SparePart.StoreFrom.Dtos.Inventory
{
    /// <summary>
    /// 创建厂家
    /// </summary>
    public class CreateFactoryInputDto
    {
        public string FactoryName { get; set; }
        public Guid? TenantId { get; set; }
        public string PropertyId { get; set; }
        public int PropertyType { get; set; }
    }
}
