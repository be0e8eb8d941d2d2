/*
 * Entity for one timed method call; the tests store ExecutionTime in milliseconds and expect the
 * per-method and per-component averages back in seconds.
 */
namespace Melvera.NDoctor.Statistics.Domain
{
    using System;

    public class Statistic
    {
        #region Properties

        public virtual long Id { get; set; }

        public virtual string TargetTypeName { get; set; }

        public virtual string MethodName { get; set; }

        public virtual double ExecutionTime { get; set; }

        public virtual bool IsPossibleBottleneck { get; set; }

        public virtual DateTime TimeStamp { get; set; }

        #endregion Properties
    }
}
