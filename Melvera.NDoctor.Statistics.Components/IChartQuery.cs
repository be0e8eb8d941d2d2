/*
 * Declares the chart series, each a sequence of (label or date, value) pairs. The example program
 * calls every method here by reflection in name order with no arguments, so an added method must
 * take no parameters and return an IEnumerable.
 */
namespace Melvera.NDoctor.Statistics.Components
{
    using System;
    using System.Collections.Generic;

    public interface IChartQuery
    {
        #region Methods

        IEnumerable<Tuple<string, double>> GetAvgExecutionTimeByComponent();

        IEnumerable<Tuple<string, double>> GetAvgExecutionTimeByMethod();

        IEnumerable<Tuple<string, double>> GetBottlenecks();

        IEnumerable<Tuple<DateTime, double>> GetExecutionTimeGraph();

        IEnumerable<Tuple<DateTime, long>> GetInstallationByDates();

        IEnumerable<Tuple<DateTime, double>> GetSessionDurations();

        IEnumerable<Tuple<DateTime, long>> GetUpdateByDates();

        IEnumerable<Tuple<string, double>> GetUsageByComponent();

        IEnumerable<Tuple<string, double>> GetUsageByMethods();

        IEnumerable<Tuple<string, double>> GetVersionDistribution();

        IEnumerable<Tuple<string, double>> GetVersionLifeTime();

        #endregion Methods
    }
}
