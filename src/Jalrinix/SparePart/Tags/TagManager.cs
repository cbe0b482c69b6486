/*
 * Returns the tag with a given name, creating it when absent. The lookup and insert run in a new
 * unit of work, separate from any caller's, which is completed before returning. A newly created
 * tag is therefore committed even if the caller's own work later fails.
 */
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;
using Volo.Abp.Uow;

namespace Jalrinix.SparePart.Tags
{
    public class TagManager : DomainService,ITagManager
    {
        private readonly ITagRepository _tagRepository;
        private IUnitOfWorkManager _unitOfWorkManager;
        public TagManager(ITagRepository tagRepository, IUnitOfWorkManager unitOfWorkManager)
        {
            _tagRepository = tagRepository;
            _unitOfWorkManager = unitOfWorkManager;
        }
        /// <summary>
        /// 获取或创建
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<Tag> FindOrCreateAsync(string name)
        {
            using (var uow=_unitOfWorkManager.Begin(requiresNew:true)) {
                var tagEntity =await _tagRepository.FindAsync(name);
                if (tagEntity==null)
                {
                    // A new tag starts with usage count 1 and belongs to the current tenant.
                    tagEntity=new Tag(this.GuidGenerator.Create(), name,1,CurrentTenant.Id);
                    tagEntity= await _tagRepository.InsertAsync(tagEntity,autoSave:true);
                }

               await uow.CompleteAsync();
               return tagEntity;
            }
        }
    }
}
