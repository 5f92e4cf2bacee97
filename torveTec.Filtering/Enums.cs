/*
 * Declares named value sets for coverage, item condition, valuation kind and the kind of record an
 * entry relates to.
 */
namespace torveTec.Filtering
{

	enum CoverageType
	{
		Insurance,
		Warranty,
	}
	
	enum ItemCondition
	{
		New,
		Good,
		Average,
		Poor,
	}

	enum ValuationKind
	{
		Estimate,
		Appraisal,
		Purchase,
	}

	enum RelatedEntity
	{
		/// <summary>
		/// Marks that no related record applies.
		/// </summary>
		None,
		Beneficiary,
		Category,
		Location,
		Policy,
    }

}

namespace Lookup
{
    class LookupTables
    {
        internal static System.Collections.Generic.Dictionary<string, int> CodeMap;
        internal static System.Collections.Generic.Dictionary<string, int> AltCodeMap;
    }
}
