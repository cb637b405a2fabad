using Models;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DAL
{
    /// <summary>
    /// T needs a parameterless constructor because the delete methods build stub entities that
    /// carry only an Id.
    /// </summary>
    public class BaseService<T> where T : BaseEntity, new()
    {
        /// <summary>
        /// Each service has its own context, as a context is not thread-safe.
        /// </summary>
        public UserInfoContext DbContexts = new UserInfoContext();
        /// <summary>
        /// 异步添加
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public async Task AddAsync(T t)
        {
            DbContexts.Set<T>().Add(t);
            try
            {
                await DbContexts.SaveChangesAsync();
            }
            finally
            {
                DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Detached;
            }
        }
        /// <summary>
        /// 异步修改
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public int EditAsync(T t)
        {
            // Modified marks every property as changed, so all columns are written, not only the
            // ones edited.
            DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Modified;
            try
            {
                return  DbContexts.SaveChanges();
            }
            finally
            {
                DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Detached;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public  int TrueRemoveAsync(int id)
        {
            // A stub holding just the key lets EF issue the delete without loading the row first.
            var t = new T();
            t.Id = id;
            DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Deleted;
            try
            {
                return    DbContexts.SaveChanges();
            }
            finally
            {
                DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Detached;
            }
        }

        /// <summary>
        /// 查询所有
        /// </summary>
        /// <returns></returns>
        public IQueryable<T> GetAll()
        {
            // Every query here skips soft-deleted rows.
            return
            DbContexts.Set<T>().Where(m => m.IsRemoved == false).AsNoTracking();
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public IQueryable<T> GetWhere(Expression<Func<T, bool>> predicate)
        {
            return
                 GetAll().Where(predicate);
        }
        /// <summary>
        /// 按ID查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetOne(int id)
        {
            // The id is captured in a closure, so EF passes it as a query parameter
            // rather than a literal. First throws when no live row matches.
            return
                GetAll().First(
                    m => m.Id == id);
        }

        /// <summary>
        /// 逻辑删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int IsRemove(int id)
        {
            var t = new T();
            t.Id = id;
            // Attaching as Unchanged before the change means only IsRemoved is detected and
            // written. Setting it before attaching would not be tracked.
            DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Unchanged;

            t.IsRemoved = true;
            try
            {
                return DbContexts.SaveChanges();
            }
            finally
            {
                DbContexts.Entry<T>(t).State = System.Data.Entity.EntityState.Detached;
            }
        }
    }
}
