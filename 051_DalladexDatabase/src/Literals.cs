/*
 * Holds the settings used to render filter SQL: a database type and the text placed before and
 * after identifiers. Date-time delimiters are looked up from FilterHelper by DbType, while the
 * delimiters returned for disjoint record sets are fixed brackets. IsSameAs lets callers tell
 * whether two settings objects would render SQL the same way.
 */
using System.Data;
using SyneRa;

namespace Dalladex.Database
{
    public class Literals
    {
        const string DefaultPrefix  = "[";
        const string DefaultSuffix = "]";

        /// <summary>
        /// Defaults to SampleDatabase with empty delimiters, so identifiers are rendered bare until
        /// a prefix and suffix are set.
        /// </summary>
        public Literals()
        {
            DbType = DatabaseType.SampleDatabase;
            IndentifierPefix = string.Empty;
            IndetifierSuffix = string.Empty;
        }

        public DatabaseType DbType
        {
            set;
            get;
        }

        public string IndentifierPefix
        {
            set;
            get;
        }

        public string IndetifierSuffix
        {
            set;
            get;
        }

        /// <summary>
        /// The result depends only on DbType, so changing the identifier delimiters has no effect
        /// on date-time quoting.
        /// </summary>
        public string GetDateTimeIdentifierPrefix()
        {
            return FilterHelper.GetDateTimeIdentifierPrefixForDbType(DbType);
        }

        public string GetDateTimeIdentifierSuffix()
        {
            return FilterHelper.GetDateTimeIdentifierSuffixForDbType(DbType);
        }

        public string GetDisjointRsPreffix()
        {
            return DefaultPrefix;
        }

        public string GetDisjointRsSuffix()
        {
            return DefaultSuffix;
        }

        /// <summary>
        /// Compares DbType and both identifier delimiters. The bracket constants are never part of
        /// the comparison because every instance returns the same ones.
        /// </summary>
        public bool IsSameAs(Literals literals)
        {
            if (DbType == literals.DbType)
                if (IndentifierPefix == literals.IndentifierPefix)
                    if (IndetifierSuffix == literals.IndetifierSuffix)
                        return true;

   
            return false;
        }


        /// <summary>
        /// Same effect as assigning IndentifierPefix directly.
        /// </summary>
        public void SetIdentifierPrefix(string adoRsPrefix)
        {
            IndentifierPefix = adoRsPrefix;
        }

        public void SetIdentifierSuffix(string adoRsSuffix)
        {
            IndetifierSuffix = adoRsSuffix;
        }
    }
}
