/*
 * Read-only source of the three statistics tables as IQueryable, the input that the chart queries
 * are built on.
 */
namespace Melvera.NDoctor.Statistics.Components
{
    using System.Linq;

    using Melvera.NDoctor.Statistics.Domain;

    public interface IRepository
    {
        #region Properties

        IQueryable<Statistic> Statistics { get; }

        IQueryable<Application> Applications { get; }

        IQueryable<SessionDuration> Durations { get; }

        #endregion Properties
    }
}
