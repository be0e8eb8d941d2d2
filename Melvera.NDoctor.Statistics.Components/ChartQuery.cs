/*
 * Builds chart data from the repository's Statistics, Applications and Durations sets. Each method
 * groups records by a name, version or date and reduces each group to an average, count or sum
 * paired with that key. Some methods materialize the groups with ToList and sort afterwards in
 * memory; others order inside the query and finish with ToArray. Each call runs a fresh query, and
 * the only state used is the repository handed to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate.Linq;
using Melvera.NDoctor.Statistics.Domain;

namespace Melvera.NDoctor.Statistics.Components {
	internal class ChartQuery : Query, IChartQuery {
		#region Constructors

		public ChartQuery(IRepository repository)
			: base(repository) {
		}

		#endregion Constructors

		#region Methods

		public IEnumerable<Tuple<string, double>> GetAvgExecutionTimeByComponent() {
			var list = Repository.Statistics
				.GroupBy(a => a.TargetTypeName)
				.Select(g => new Tuple<string, double>(g.Key, g.Average(e => e.ExecutionTime) / 1000))
				.ToList();

			// Sorts ascending by value after materializing, so the smallest average comes first.
			return new List<Tuple<string, double>>(list.OrderBy(e => e.Item2));
		}

		public IEnumerable<Tuple<string, double>> GetAvgExecutionTimeByMethod() {
			var list = Repository.Statistics
				.GroupBy(a => string.Format("{0}.{1}", a.TargetTypeName, a.MethodName))
				.Select(g => new Tuple<string, double>(g.Key, g.Average(e => e.ExecutionTime) / 1000))
				.ToList();

			return new List<Tuple<string, double>>(list.OrderBy(e => e.Item2));
		}

		public IEnumerable<Tuple<string, double>> GetBottlenecks() {
			var list = Repository.Statistics
				.Where(a => a.IsPossibleBottleneck)
				.GroupBy(a => string.Format("{0}.{1}", a.TargetTypeName, a.MethodName))
				.Select(g => new Tuple<string, double>(g.Key, g.Count()))
				.ToList();

			return new List<Tuple<string, double>>(list.OrderBy(e => e.Item2));
		}

		public IEnumerable<Tuple<DateTime, double>> GetExecutionTimeGraph() {
			var list = Repository.Statistics
				.GroupBy(a => a.TimeStamp.Date)
				.Select(g => new Tuple<DateTime, double>(g.Key, g.Average(e => e.ExecutionTime)))
				.ToList();

			return new List<Tuple<DateTime, double>>(list.OrderBy(e => e.Item1));
		}

		public IEnumerable<Tuple<DateTime, long>> GetInstallationByDates() {
			return Repository.Applications
				.GroupBy(i => i.InstallationDate)
				.Select(g => new Tuple<DateTime, long>(g.Key, g.Count()))
				.ToArray();
		}

		public IEnumerable<Tuple<DateTime, double>> GetSessionDurations() {
			return Repository.Durations
							.GroupBy(s => s.TimeStamp)
							.Select(g => new Tuple<DateTime, double>(g.Key, g.Average(e => e.Duration.TotalMinutes)))
							.OrderBy(e => e.Item1).ToArray();
		}

		public IEnumerable<Tuple<DateTime, long>> GetUpdateByDates() {
			return Repository.Applications
				.GroupBy(i => i.UpdateVersion)
				.Select(g => new Tuple<DateTime, long>(g.Key, g.Count()))
				.ToArray();
		}

		public IEnumerable<Tuple<string, double>> GetUsageByComponent() {
			var list = Repository.Statistics
				.GroupBy(a => a.TargetTypeName)
				.Select(g => new Tuple<string, double>(g.Key, g.Count()))
				.ToList();

			return new List<Tuple<string, double>>(list.OrderBy(e => e.Item2));
		}

		public IEnumerable<Tuple<string, double>> GetUsageByMethods() {
			var query = Repository.Statistics
				.GroupBy(a => string.Format("{0}.{1}", a.TargetTypeName, a.MethodName))
				.Select(g => new Tuple<string, double>(g.Key, g.Count()));
			// The ordering is added to the unmaterialized query before the list copies its
			// results.
			return new List<Tuple<string, double>>(query.OrderBy(e => e.Item2));
		}

		public IEnumerable<Tuple<string, double>> GetVersionDistribution() {
			return Repository.Applications
				.Where(u => u.LastUpdate >= DateTime.Today.ToUniversalTime().AddDays(-14))
				.GroupBy(u => u.Version)
				.Select(g => new Tuple<string, double>(g.Key, g.Count()))
				.OrderBy(e => e.Item2).ToArray();
		}

		public IEnumerable<Tuple<string, double>> GetVersionLifeTime() {
			return Repository.Durations
				.GroupBy(i => i.Version)
				.Select(g => new Tuple<string, double>(g.Key, g.Sum(e => e.Duration.TotalMinutes)))
				.ToArray();
		}

		private int GetMethodCount(string targetTypeName, string methodName) {
			return Repository.Statistics.Where(s => s.MethodName == methodName && s.TargetTypeName == targetTypeName).Count();
		}

		#endregion Methods
	}
}
