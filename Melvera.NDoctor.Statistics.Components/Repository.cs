namespace Melvera.NDoctor.Statistics.Components
{
    using System.Linq;

    using Melvera.NDoctor.Statistics.Domain;

    using NHibernate;

    /// <summary>
    /// Reads the statistics tables through the given NHibernate session. Each table's rows are
    /// loaded whole and queried in memory, because the LINQ provider cannot translate the chart
    /// queries' string.Format group keys nor TimeSpan.TotalMinutes.
    /// </summary>
    public class Repository : IRepository
    {
        #region Fields

        private readonly ISession session;

        #endregion Fields

        #region Constructors

        public Repository(ISession session)
        {
            this.session = session;
        }

        #endregion Constructors

        #region Properties

        public IQueryable<Statistic> Statistics { get { return Rows<Statistic>(); } }

        public IQueryable<Application> Applications { get { return Rows<Application>(); } }

        public IQueryable<SessionDuration> Durations { get { return Rows<SessionDuration>(); } }

        #endregion Properties

        #region Methods

        private IQueryable<T> Rows<T>()
        {
            return session.Query<T>().ToList().AsQueryable();
        }

        #endregion Methods
    }
}
