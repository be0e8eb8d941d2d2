/*
 * Holds the IRepository passed to the constructor and hands back that same reference through a
 * read-only property.
 */
namespace Melvera.NDoctor.Statistics.Components
{
    using NHibernate;

    internal class Query
    {
        #region Fields

        private readonly IRepository repository;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A null repository is not rejected here; it is stored and later returned as is.
        /// </summary>
        public Query(IRepository repository)
        {
            this.repository = repository;
        }

        #endregion Constructors

        #region Properties

        public IRepository Repository { get { return repository; } }

        #endregion Properties
    }
}
