/*
 * Declares a single asynchronous operation that migrates the module's database schema.
 */
using System.Threading.Tasks;

namespace Jalrinix.SparePart.Data;

public interface ISparePartDbSchemaMigrator
{
    Task MigrateAsync();
}
