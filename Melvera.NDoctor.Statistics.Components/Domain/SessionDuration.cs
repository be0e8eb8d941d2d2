/*
 * Entity for one recorded session: its time stamp, how long it lasted and the version in use,
 * virtual for NHibernate proxies.
 */
namespace Melvera.NDoctor.Statistics.Domain
{
    using System;

    public class SessionDuration
    {
        #region Properties

        public virtual long Id { get; set; }

        public virtual DateTime TimeStamp { get; set; }

        public virtual TimeSpan Duration { get; set; }

        public virtual string Version { get; set; }

        #endregion Properties
    }
}
