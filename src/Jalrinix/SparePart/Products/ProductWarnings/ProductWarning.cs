/*
 * Holds a stock warning for one product: the current count set against upper and lower limits, how
 * far the count lies outside them, and a severity level from None to Level5. The first constructor
 * and a matching Update copy the inputs and then derive Overtop and Level from them. The second
 * constructor takes Overtop and Level as stored values and recomputes neither. SetOvertop and
 * SetLevel are public and return the instance, so callers that change counts or limits directly
 * can chain them to bring the derived values back in line.
 */
using System;

using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.SparePart.Products.ProductWarnings
{
    public class ProductWarning : AggregateRoot<Guid>, IMultiTenant
    {
        protected ProductWarning()
        {
        }

        public ProductWarning(Guid id, Guid productId, string productName, string productCode, int maxLimit,
            int minLimit, decimal currentCount, Guid? tenantId = null) : base(id)
        {
            ProductId = productId;
            ProductName = productName;
            ProductCode = productCode;
            MaxLimit = maxLimit;
            MinLimit = minLimit;
            CurrentCount = currentCount;
            TenantId = tenantId;
            SetOvertop();
            SetLevel();
        }

        public ProductWarning(Guid id, Guid? tenantId, Guid productId, string productName, string productCode,
            int maxLimit, int minLimit, int currentCount, int overtop, ProductWarningLevel level) : base(id)
        {
            TenantId = tenantId;
            ProductId = productId;
            ProductName = productName;
            ProductCode = productCode;
            MaxLimit = maxLimit;
            MinLimit = minLimit;
            CurrentCount = currentCount;
            Overtop = overtop;
            Level = level;
        }

        /// <summary>
        /// The new values are applied only when both id and productId match this warning. Otherwise
        /// the instance is returned unchanged and nothing signals the mismatch.
        /// </summary>
        public ProductWarning Update(Guid id, Guid productId, string productName, string productCode, int maxLimit,
            int minLimit, decimal currentCount)
        {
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

        public Guid? TenantId { get; set; }
        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        public int MaxLimit { get; set; }
        public int MinLimit { get; set; }
        public virtual decimal CurrentCount { get; set; }
        public virtual Guid? RoomId { get; set; }


        /// <summary>
        /// 超限数量
        /// </summary>
        public virtual decimal Overtop { get; private set; }

        /// <summary>
        /// Overtop is the distance outside the band and is zero inside it. With MaxLimit 100 and
        /// CurrentCount 130 it is 30; with MinLimit 50 and CurrentCount 10 it is 40.
        /// </summary>
        public virtual ProductWarning SetOvertop()
        {
            Overtop = 0;
            if (CurrentCount > MaxLimit)
                Overtop = CurrentCount - MaxLimit;
            if (CurrentCount < MinLimit)
                Overtop = MinLimit - CurrentCount;
            return this;
        }

        public virtual ProductWarningLevel Level { get; private set; }

        /// <summary>
        /// 预警坡度,20%.
        /// </summary>
        public static double LevelStep = 0.2;

        /// <summary>
        /// Level is the excess as a fraction of the limit that was crossed, rounded to two places
        /// and sorted into bands of width LevelStep. Because LevelStep is a mutable static,
        /// changing it changes the bands for every warning computed afterwards. Example: MaxLimit
        /// 100 and CurrentCount 130 give 0.30, which is above 0.2 and at most 0.4, so Level2.
        /// </summary>
        public virtual ProductWarning SetLevel()
        {
            if (CurrentCount > MaxLimit)
            {
                // The ratio is computed in double. A MaxLimit of 0 with a positive count therefore
                // divides by zero and gives infinity, which falls into Level5.
                var percentage = Math.Round(Convert.ToDouble(CurrentCount - MaxLimit) / Convert.ToDouble(MaxLimit), 2);
                // The bands are closed above, in steps of LevelStep: [0, 0.2] is
                // Level1, up to Level5 above 0.8. A ratio that rounds to 0.00, such as 1 over a
                // limit of 500, is still Level1.
                if (percentage >= 0 && percentage <= LevelStep)
                    Level = ProductWarningLevel.Level1;
                if (percentage > LevelStep && percentage <= LevelStep * 2)
                    Level = ProductWarningLevel.Level2;
                if (percentage > LevelStep * 2 && percentage <= LevelStep * 3)
                    Level = ProductWarningLevel.Level3;
                if (percentage > LevelStep * 3 && percentage <= LevelStep * 4)
                    Level = ProductWarningLevel.Level4;
                if (percentage > LevelStep * 4)
                    Level = ProductWarningLevel.Level5;
            }
            else if (CurrentCount < MinLimit)
            {
                // The same banding is measured against MinLimit. MinLimit 50 and CurrentCount 30
                // give 20 / 50 = 0.40, which is above 0.2 and at most 0.4, so Level2.
                var percentage = Math.Round(Convert.ToDouble(MinLimit - CurrentCount) / Convert.ToDouble(MinLimit), 2);
                if (percentage >= 0 && percentage <= LevelStep)
                    Level = ProductWarningLevel.Level1;
                if (percentage > LevelStep && percentage <= LevelStep * 2)
                    Level = ProductWarningLevel.Level2;
                if (percentage > LevelStep * 2 && percentage <= LevelStep * 3)
                    Level = ProductWarningLevel.Level3;
                if (percentage > LevelStep * 3 && percentage <= LevelStep * 4)
                    Level = ProductWarningLevel.Level4;
                if (percentage > LevelStep * 4)
                    Level = ProductWarningLevel.Level5;
            }
            else
            {
                // A count between the limits, including one equal to either limit, gets no warning
                // level, and SetOvertop gives 0 in the same case.
                Level = ProductWarningLevel.None;
            }

            return this;
        }
    }
}
