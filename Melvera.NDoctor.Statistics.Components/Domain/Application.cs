/*
 * Entity for one application install row: install date, update date, last update and version, all
 * virtual so NHibernate can proxy it.
 */
namespace Melvera.NDoctor.Statistics.Domain
{
    using System;

    public class Application
    {
        #region Properties

        public virtual long Id { get; set; }

        public virtual DateTime InstallationDate { get; set; }

        public virtual DateTime UpdateVersion { get; set; }

        public virtual DateTime LastUpdate { get; set; }

        public virtual string Version { get; set; }

        #endregion Properties
    }
}
