/*
 * Console host that prints two BMI plugin resource strings, then maps the statistics entities onto
 * the SQLite file named by the single argument and prints each chart series. The schema update
 * must run before the session factory is built, and one session serves every query.
 */
namespace Melvera.NDoctor.Example
{
    using System;
    using System.Collections;
    using System.Linq;

    using Melvera.NDoctor.Plugins.BmiRecord.Properties;
    using Melvera.NDoctor.Statistics.Components;

    using NHibernate.Cfg;
    using NHibernate.Dialect;
    using NHibernate.Driver;
    using NHibernate.Tool.hbm2ddl;

    /// <summary>
    /// Does the host's part: prints some of the BMI plugin's strings, then opens the SQLite
    /// database given on the command line and prints every chart of the statistics components.
    /// </summary>
    internal static class Program
    {
        #region Methods

        private static int Main(string[] args)
        {
            // Any argument count other than one prints usage and exits with 1 before touching a
            // database.
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: dotnet run --project example -- <database file>");
                return 1;
            }

            Console.WriteLine(Messages.Title_BmiRecordManager);
            Console.WriteLine(Messages.Msg_BmiHistoryLoaded, DateTime.Now);

            var configuration = new Configuration();
            configuration.SetProperty(NHibernate.Cfg.Environment.Dialect, typeof(SQLiteDialect).AssemblyQualifiedName);
            configuration.SetProperty(NHibernate.Cfg.Environment.ConnectionDriver, typeof(SQLite20Driver).AssemblyQualifiedName);
            configuration.SetProperty(NHibernate.Cfg.Environment.ConnectionString, "Data Source=" + args[0]);
            configuration.AddAssembly(typeof(Repository).Assembly);
            // Execute(false, true) creates or alters tables to match the mappings without printing
            // the script, so a new file gets empty tables.
            new SchemaUpdate(configuration).Execute(false, true);

            using (var factory = configuration.BuildSessionFactory())
            using (var session = factory.OpenSession())
            {
                IChartQuery query = new ChartQuery(new Repository(session));
                // GetMethods returns methods in no guaranteed order, so sorting by name keeps the
                // output stable.
                foreach (var method in typeof(IChartQuery).GetMethods().OrderBy(m => m.Name))
                {
                    // Tuple's ToString prints each point as (label, value).
                    var points = ((IEnumerable)method.Invoke(query, null)).Cast<object>();
                    Console.WriteLine("{0}: {1}", method.Name, string.Join(", ", points));
                }
            }

            return 0;
        }

        #endregion Methods
    }
}
