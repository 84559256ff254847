/*
 * EF6 context over the connection string named BlankDBContext, exposing the three entity tables.
 * Its initializer builds the schema with raw SQL rather than letting EF generate it. Every
 * statement is guarded by IF NOT EXISTS, so running it against an existing database keeps its
 * tables and rows.
 */
using CommonServiceLocator;
using FillBlank.MessageInfrastructure;
using GalaSoft.MvvmLight.Ioc;
using System.Data.Entity;

namespace FillBlank.Model
{
    internal class BlankContext : DbContext
    {
        public BlankContext() : base("name=BlankDBContext")
        {
            // EF runs the registered initializer once per application domain, the first time a
            // context of this type is used, not on every construction.
            Database.SetInitializer(new BlankContextInitializer());
        }

        public DbSet<Attestat> Attestats { get; set; }

        public DbSet<SubjectGrade> SubjectGrades { get; set; }

        public DbSet<SubjectName> SubjectNames { get; set; }

        private class BlankContextInitializer : CreateDatabaseIfNotExists<BlankContext>
        {
            /// <summary>
            /// Overriding replaces the base existence check, so the table scripts run even when the
            /// database already exists.
            /// </summary>
            public override void InitializeDatabase(BlankContext context)
            {
                context.Database.CreateIfNotExists();

                context.Database.ExecuteSqlCommand(_createSql1);
                context.Database.ExecuteSqlCommand(_createSql2);
                context.Database.ExecuteSqlCommand(_createSql3);
            }

            private readonly string _createSql1 = @"CREATE TABLE IF NOT EXISTS [Attestats] (
                      [Id] integer  NOT NULL PRIMARY KEY AUTOINCREMENT
                    , [D1] datetime NOT NULL
                    , [D2] nvarchar(80) NOT NULL
                    , [D3] nvarchar(4) DEFAULT NULL
                    , [D5] nvarchar(40) DEFAULT NULL
                    , [D7] nvarchar(40) DEFAULT NULL
                    , [F1] nvarchar(640) DEFAULT NULL
                    , [F4] nvarchar(20) DEFAULT NULL
                    , [F6] datetime  DEFAULT NULL
                            );";

            /// <summary>
            /// Attestat_Id matches EF's default column name for SubjectGrade.Attestat; NameId has
            /// no foreign key to SubjectNames.
            /// </summary>
            private readonly string _createSql2 = @"CREATE TABLE IF NOT EXISTS[SubjectGrades] (
                              [Id] integer   NOT NULL PRIMARY KEY AUTOINCREMENT
                              ,[NameId] integer NOT NULL
                              ,[MarkId] integer NOT NULL
                              ,[Attestat_Id] integer NOT NULL
                              ,FOREIGN KEY(Attestat_Id) REFERENCES Attestats(Id)
                              );";

            private readonly string _createSql3 = @"CREATE TABLE IF NOT EXISTS [SubjectNames] (
                                [Id] integer   NOT NULL PRIMARY KEY AUTOINCREMENT
                               ,[Name] nvarchar(160)  NOT NULL
                            );";
        }
    }
}
