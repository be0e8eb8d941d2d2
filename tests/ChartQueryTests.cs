/*
 * Runs every IChartQuery method against NHibernate-mapped SQLite data and checks both the values
 * and the order of each series. StatisticsDatabase, shared by xunit as a class fixture, builds the
 * schema in a temporary file, saves fixed rows in one transaction, then keeps one open session
 * that each ChartQueryTests instance wraps in a new Repository and ChartQuery. Dispose closes that
 * session and the factory before deleting the file.
 */
namespace Melvera.NDoctor.Tests
{
    using System;
    using System.IO;

    using Melvera.NDoctor.Statistics.Components;
    using Melvera.NDoctor.Statistics.Domain;

    using NHibernate;
    using NHibernate.Cfg;
    using NHibernate.Dialect;
    using NHibernate.Driver;
    using NHibernate.Tool.hbm2ddl;

    using Xunit;

    /// <summary>
    /// Saves a few rows into a temporary SQLite file through NHibernate and reads them back
    /// through Repository for ChartQuery.
    /// </summary>
    public class StatisticsDatabase : IDisposable
    {
        #region Fields

        /// <summary>
        /// Anchored at 10:00, so the offsets below land on two calendar days: -2h, 0 and +8h on the
        /// first; +23h, +26h and +27h on the next.
        /// </summary>
        public static readonly DateTime Day1 = new DateTime(2026, 1, 1, 10, 0, 0);

        /// <summary>
        /// GetTempFileName creates an empty file; SchemaExport builds the tables in it and Dispose
        /// deletes it.
        /// </summary>
        private readonly string path = Path.GetTempFileName();
        private readonly ISessionFactory factory;

        #endregion Fields

        #region Constructors

        public StatisticsDatabase()
        {
            var configuration = new Configuration();
            configuration.SetProperty(NHibernate.Cfg.Environment.Dialect, typeof(SQLiteDialect).AssemblyQualifiedName);
            configuration.SetProperty(NHibernate.Cfg.Environment.ConnectionDriver, typeof(SQLite20Driver).AssemblyQualifiedName);
            configuration.SetProperty(NHibernate.Cfg.Environment.ConnectionString, "Data Source=" + path);
            configuration.AddAssembly(typeof(Repository).Assembly);
            // Create(false, true) creates the mapped tables in the file without printing the
            // script.
            new SchemaExport(configuration).Create(false, true);
            factory = configuration.BuildSessionFactory();

            using (var session = factory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                // LastUpdate values count back from today, so the version window tested below
                // keeps the 1-, 2- and 3-day rows and drops the 20-day one on any run date.
                var today = DateTime.Today;
                // Rows are saved out of time order, so an ascending result cannot come from
                // insertion order alone.
                foreach (var row in new object[]
                {
                    Call("A", "Run", 7000, true, Day1.AddHours(23)),
                    Call("A", "Run", 2000, true, Day1),
                    Call("A", "Run", 3000, true, Day1.AddHours(8)),
                    Call("A", "Stop", 6000, false, Day1.AddHours(26)),
                    Call("B", "Go", 500, false, Day1.AddHours(27)),
                    Call("B", "Go", 1000, true, Day1.AddHours(-2)),
                    Install(Day1, Day1.AddDays(31), today.AddDays(-1), "1.1"),
                    Install(Day1, Day1.AddDays(31), today.AddDays(-20), "1.0"),
                    Install(Day1.AddHours(1), Day1.AddDays(59), today.AddDays(-2), "1.1"),
                    Install(Day1, Day1.AddDays(59), today.AddDays(-3), "1.0"),
                    Use(Day1.AddMinutes(30), 45, "1.1"),
                    Use(Day1, 10, "1.0"),
                    Use(Day1, 20, "1.0"),
                })
                {
                    session.Save(row);
                }

                // The rows must be committed before the next session opens, or it would not see
                // them.
                transaction.Commit();
            }

            // This session stays open for the fixture's life and is shared by every test.
            Session = factory.OpenSession();
        }

        #endregion Constructors

        #region Properties

        public ISession Session { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Session and factory are disposed first so the file is no longer in use when it is
        /// deleted.
        /// </summary>
        public void Dispose()
        {
            Session.Dispose();
            factory.Dispose();
            File.Delete(path);
        }

        private static Statistic Call(string type, string method, double time, bool bottleneck, DateTime stamp)
        {
            return new Statistic { TargetTypeName = type, MethodName = method, ExecutionTime = time, IsPossibleBottleneck = bottleneck, TimeStamp = stamp };
        }

        private static Application Install(DateTime installed, DateTime updated, DateTime lastUpdate, string version)
        {
            return new Application { InstallationDate = installed, UpdateVersion = updated, LastUpdate = lastUpdate, Version = version };
        }

        private static SessionDuration Use(DateTime stamp, int minutes, string version)
        {
            return new SessionDuration { TimeStamp = stamp, Duration = TimeSpan.FromMinutes(minutes), Version = version };
        }

        #endregion Methods
    }

    /// <summary>
    /// xunit creates one StatisticsDatabase for all tests here and passes it to each instance's
    /// constructor.
    /// </summary>
    public class ChartQueryTests : IClassFixture<StatisticsDatabase>
    {
        #region Fields

        private static readonly DateTime Day1 = StatisticsDatabase.Day1;

        private readonly IChartQuery query;

        #endregion Fields

        #region Constructors

        public ChartQueryTests(StatisticsDatabase database)
        {
            query = new ChartQuery(new Repository(database.Session));
        }

        #endregion Constructors

        #region Methods

        [Fact]
        public void AvgExecutionTimeByComponentIsInSecondsAscending()
        {
            // A averages (7000+2000+3000+6000)/4 = 4500 ms = 4.5 s; B averages (500+1000)/2 = 750
            // ms = 0.75 s, so B comes first.
            Assert.Equal(new[] { Tuple.Create("B", 0.75), Tuple.Create("A", 4.5) }, query.GetAvgExecutionTimeByComponent());
        }

        [Fact]
        public void AvgExecutionTimeByMethodIsInSecondsAscending()
        {
            // A.Run is 12000/3 = 4000 ms = 4.0 s; A.Stop is 6.0 s; B.Go is 0.75 s.
            Assert.Equal(new[] { Tuple.Create("B.Go", 0.75), Tuple.Create("A.Run", 4.0), Tuple.Create("A.Stop", 6.0) }, query.GetAvgExecutionTimeByMethod());
        }

        [Fact]
        public void BottlenecksCountOnlyFlaggedCallsAscending()
        {
            // A.Stop and the 500 ms B.Go call are unflagged, leaving one for B.Go and three for
            // A.Run.
            Assert.Equal(new[] { Tuple.Create("B.Go", 1.0), Tuple.Create("A.Run", 3.0) }, query.GetBottlenecks());
        }

        [Fact]
        public void ExecutionTimeGraphAveragesPerDayByDate()
        {
            // Values stay in milliseconds: day one has 1000, 2000 and 3000 (average 2000), day two
            // has 7000, 6000 and 500 (13500/3 = 4500).
            Assert.Equal(new[] { Tuple.Create(Day1.Date, 2000.0), Tuple.Create(Day1.Date.AddDays(1), 4500.0) }, query.GetExecutionTimeGraph());
        }

        [Fact]
        public void InstallationsAreCountedPerExactDate()
        {
            // Day1 and Day1+1h fall on the same day yet form separate points: 3 installs, then 1.
            Assert.Equal(new[] { Tuple.Create(Day1, 3L), Tuple.Create(Day1.AddHours(1), 1L) }, query.GetInstallationByDates());
        }

        [Fact]
        public void SessionDurationsAverageMinutesPerExactTimeStamp()
        {
            // The 10- and 20-minute rows at Day1 average 15; the 45-minute row at +30 min stands
            // alone.
            Assert.Equal(new[] { Tuple.Create(Day1, 15.0), Tuple.Create(Day1.AddMinutes(30), 45.0) }, query.GetSessionDurations());
        }

        [Fact]
        public void UpdatesAreCountedPerUpdateVersion()
        {
            // Two rows each at +31 and +59 days; LastUpdate plays no part in this series.
            Assert.Equal(new[] { Tuple.Create(Day1.AddDays(31), 2L), Tuple.Create(Day1.AddDays(59), 2L) }, query.GetUpdateByDates());
        }

        [Fact]
        public void UsageByComponentCountsCallsAscending()
        {
            // A has four calls and B two, counted as doubles.
            Assert.Equal(new[] { Tuple.Create("B", 2.0), Tuple.Create("A", 4.0) }, query.GetUsageByComponent());
        }

        [Fact]
        public void UsageByMethodsCountsCallsAscending()
        {
            // A.Stop has 1 call, B.Go 2 and A.Run 3.
            Assert.Equal(new[] { Tuple.Create("A.Stop", 1.0), Tuple.Create("B.Go", 2.0), Tuple.Create("A.Run", 3.0) }, query.GetUsageByMethods());
        }

        [Fact]
        public void VersionDistributionCountsTheLastFourteenDaysAscending()
        {
            // Rows 1, 2 and 3 days old count (1.1 twice, 1.0 once); the 1.0 row from 20 days ago
            // falls outside the window.
            Assert.Equal(new[] { Tuple.Create("1.0", 1.0), Tuple.Create("1.1", 2.0) }, query.GetVersionDistribution());
        }

        [Fact]
        public void VersionLifeTimeSumsMinutes()
        {
            // 1.1 sums to 45 minutes and 1.0 to 10 + 20 = 30; the expected order lists 1.1 first,
            // unlike the ascending series.
            Assert.Equal(new[] { Tuple.Create("1.1", 45.0), Tuple.Create("1.0", 30.0) }, query.GetVersionLifeTime());
        }

        #endregion Methods
    }
}
