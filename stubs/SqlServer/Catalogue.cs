// Stand-in for SQL Server: the catalogue it answers from, read from a JSON file (catalogue.json).
// It holds only what FrmMain and DBLinkObj ask of the system views and of sp_help.
using System;
using System.Collections.Generic;

namespace SqlServer
{
    public class Named
    {
        public string Name;

        public static T Find<T>(List<T> list, string name) where T : Named
        {
            return All(list).Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static List<T> All<T>(List<T> list)
        {
            return list ?? new List<T>();
        }
    }

    public class Catalogue
    {
        public Dictionary<string, string> Logins;
        public List<Database> Databases;
    }

    public class Database : Named
    {
        public List<Table> Tables;
        public List<Module> Modules;
    }

    public class Table : Named
    {
        public string Description;
        public List<Column> Columns;
        public List<Index> Indexes;
    }

    public class Column : Named
    {
        /// <summary>The type name as sp_help gives it: int, nvarchar, decimal...</summary>
        public string Type;
        /// <summary>Characters for character types, -1 for max, else bytes.</summary>
        public int Length;
        public int Precision;
        public int Scale;
        public bool Nullable;
        /// <summary>Seed and increment of an identity column.</summary>
        public int[] Identity;
        /// <summary>The default constraint's text, as "((0))".</summary>
        public string Default;
        /// <summary>The CHECK constraint's text, as "([amount]>(0))".</summary>
        public string Check;
        /// <summary>The table and column a foreign key refers to, as "Customers (id)".</summary>
        public string References;
        public string Description;
    }

    public class Index : Named
    {
        /// <summary>As sp_help gives it: "clustered, unique, primary key located on PRIMARY".</summary>
        public string Description;
        /// <summary>As sp_help gives it: "id, created(-)", (-) for a descending key.</summary>
        public string Keys;
        public List<string> Include;
    }

    public class Module : Named
    {
        /// <summary>V, P, FN, IF, TF or TR.</summary>
        public string Type;
        /// <summary>The CREATE text; empty for an encrypted module.</summary>
        public string Definition;
    }
}
