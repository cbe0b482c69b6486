/*
 * Stock warning snapshot for one product: it holds the limits and the current count, then derives
 * how far the count lies outside the limits and a severity level. The first constructor and Update
 * both set the fields and then recompute Overtop and Level. The second constructor takes Overtop
 * and Level as given and does not recompute them. SetOvertop and SetLevel return the instance so
 * they can be chained.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products
{
    public class ProductWarning : AggregateRoot<Guid>, IMultiTenant
    {
        public Guid? TenantId { get; set; }

        protected ProductWarning()
        { }

        public ProductWarning(Guid id, Guid productId, string productName, string productCode, int maxLimit, int minLimit
            , decimal currentCount, Guid? tenantId = null) : base(id)
        {
            ProductId = productId;
            ProductName = productName;
            ProductCode = productCode;
            MaxLimit = maxLimit;
            MinLimit = minLimit;
            CurrentCount= currentCount;
            TenantId= tenantId;
            // Both calls read only the limits and CurrentCount, so they must come after those
            // assignments.
            SetOvertop();//超出多少
            SetLevel();
        }

        public ProductWarning Update(Guid id, Guid productId, string productName, string productCode, int maxLimit, int minLimit
            , decimal currentCount)
        {
            // Changes apply only when both id and productId match this instance; otherwise the
            // object is returned unchanged and no error is raised.
            if (Id == id && ProductId == productId)
            {
                ProductName = productName;
                ProductCode = productCode;
                MaxLimit = maxLimit;
                MinLimit = minLimit;
                CurrentCount = currentCount;
                SetOvertop();
                SetLevel();
            }
            return this;
        }
        /// <summary>
        /// 物品id
        /// </summary>
        public Guid ProductId { get; set; }

        public string ProductName { get; set; }
        /// <summary>
        /// 物料代码
        /// </summary>
        public string ProductCode { get; set; }

        public int MaxLimit { get; set; }

        /// <summary>
        /// 最低限度
        /// </summary>
        public int MinLimit { get; set; }

        public virtual decimal CurrentCount { get; set; }

        public virtual Guid? RoomId { get; set; }

        /// <summary>
        /// 超出值=CurrentCount-MaxLimit,超出最低值MinLimit-CurrentCount
        /// </summary>
        public virtual decimal Overtop { get; private set; }
        public virtual ProductWarning SetOvertop()
        {
            // Reset to 0 so a count within the limits shows no overshoot. With MaxLimit 100 and
            // CurrentCount 130 the result is 30; with MinLimit 10 and count 4 it is 6. If MinLimit
            // exceeds MaxLimit and both tests hold, the low-side value is the one kept.
            Overtop = 0;
            if (CurrentCount > MaxLimit)
                Overtop = CurrentCount - MaxLimit;
            if (CurrentCount < MinLimit)
                Overtop = MinLimit - CurrentCount;
            return this;
        }

        public virtual ProductWarningLevel Level { get; private set; }
        /// <summary>
        /// 报警阈值，每超过百分之20%升一级
        /// </summary>
        public static double LevelStep = 0.2d;
        /// <summary>
        /// The bands come from the static, mutable LevelStep, so changing it shifts the thresholds
        /// for every instance on its next call.
        /// </summary>
        public virtual ProductWarning SetLevel()
        {
            if (CurrentCount > MaxLimit)
            {
                // Overshoot as a fraction of MaxLimit, rounded to two places: a count of 130 over
                // a max of 100 gives 0.3, which falls in (0.2, 0.4] and sets Middle. A MaxLimit of
                // 0 with a positive overshoot divides to positive infinity and lands in Worst.
                var temp = Math.Round(Convert.ToDouble(CurrentCount - MaxLimit) / Convert.ToDouble(MaxLimit), 2);
                if (temp >= 0 && temp <= LevelStep)
                    Level = ProductWarningLevel.Lower;
                if (temp > LevelStep && temp <= (LevelStep * 2))
                    Level = ProductWarningLevel.Middle;
                if (temp > (LevelStep * 2) && temp <= (LevelStep * 3))
                    Level = ProductWarningLevel.High;
                if (temp > (LevelStep * 3) && temp <= (LevelStep * 4))
                    Level = ProductWarningLevel.Higher;
                if (temp > (LevelStep * 4))
                    Level = ProductWarningLevel.Worst;
            }
            else if (CurrentCount < MinLimit)
            {
                // Shortfall as a fraction of MinLimit: a min of 50 with a count of 5 gives 0.9,
                // which is above 0.8, so Level becomes Worst.
                var temp = Math.Round(Convert.ToDouble(MinLimit - CurrentCount) / Convert.ToDouble(MinLimit), 2);
                if (temp >= 0 && temp <= LevelStep)
                    Level = ProductWarningLevel.Lower;
                if (temp > LevelStep && temp <= (LevelStep * 2))
                    Level = ProductWarningLevel.Middle;
                if (temp > (LevelStep * 2) && temp <= (LevelStep * 3))
                    Level = ProductWarningLevel.High;
                if (temp > (LevelStep * 3) && temp <= (LevelStep * 4))
                    Level = ProductWarningLevel.Higher;
                if (temp > (LevelStep * 4))
                    Level = ProductWarningLevel.Worst;
            }
            else
            {
                // A count equal to either limit falls here, because both tests are strict.
                Level = ProductWarningLevel.Normal;
            }
            return this;
        }

        /// <summary>
        /// Restores a warning with stored Overtop and Level values and skips both recomputations;
        /// CurrentCount arrives as an int.
        /// </summary>
        public ProductWarning(Guid id, Guid? tenantId, Guid productId, string productName, string productCode, int maxLimit, int minLimit
            , int currentCount, int overtop, ProductWarningLevel level):base(id)
        {
            TenantId= tenantId;
            ProductId = productId;
            ProductName = productName;
            ProductCode = productCode;
            MaxLimit = maxLimit;
            MinLimit = minLimit;
            CurrentCount = currentCount;
            Overtop = overtop;
            Level = level;
        }
    }
}
