namespace Drarovex.MultiTerm.Client
{
    #region Section Enums

	/// <summary>
	/// Represents the permission setting for a particular termbase object.
	/// </summary>
    public enum PermissionTypes
    {
		/// <summary>
		/// None
		/// </summary>
        None = 0,
		/// <summary>
		/// Read Only
		/// </summary>
        ReadOnly = 1,
		/// <summary>
		/// Read and Write
		/// </summary>
        ReadWrite = 2
    }

	/// <summary>
	/// Represents the search method.
	/// </summary>
    public enum SearchMethod
    {
		/// <summary>
		/// Sequential
		/// </summary>
        Sequential = 0,
		/// <summary>
		/// Parallel
		/// </summary>
        Parallel = 1
    }

	/// <summary>
	/// Represents the search type.
	/// </summary>
    public enum SearchType
    {
		/// <summary>
		/// Exact
		/// </summary>
        Exact = 0,
		/// <summary>
		/// Normal
		/// </summary>
        Normal = 1,
		/// <summary>
		/// Fuzzy
		/// </summary>
        Fuzzy = 2,
		/// <summary>
		/// Incomplete
		/// </summary>
        Incomplete = 3,
		/// <summary>
		/// Homonyms
		/// </summary>
        Homonyms = 4
    }

	/// <summary>
	/// Represents the type of sorting used when returing search results.
	/// </summary>
    public enum SearchSortType
    {
		/// <summary>
		/// None
		/// </summary>
        None = 0,
		/// <summary>
		/// Sort by term
		/// </summary>
        ByTerm = 1,
		/// <summary>
		/// Sort by score
		/// </summary>
        ByScore = 2,
		/// <summary>
		/// Sort by termbase name
		/// </summary>
        ByTermbaseName = 3
    }

	/// <summary>
	/// Represents the sorting direction used when returing search results.
	/// </summary>
	public enum  SortDirection
	{
		/// <summary>
		/// Ascedent
		/// </summary>
		Ascedent = 0,
		/// <summary>
		/// Descedent
		/// </summary>
		Descedent = 1
	}

	/// <summary>
	/// Represents the sorting type of retrieving entries from index.
	/// </summary>
    public enum EntrySortType
    {
		/// <summary>
		/// Sort entries by term.
		/// </summary>
        ByTerm  = 0, 
		/// <summary>
		/// Sort entries by entry ID.
		/// </summary>
		ByEntryId = 1, 
    }

	/// <summary>
	/// Represents the protocol type.
	/// </summary>
    public enum ProtocolTypes
    {
		/// <summary>
		/// DCOM
		/// </summary>
        DCOM = 0,
		/// <summary>
		/// SOAP
		/// </summary>
        SOAP = 1
    }

	/// <summary>
	/// Represents the position of term in concept. 
	/// </summary>
    public enum TermPosition
    {
		/// <summary>
		/// Start
		/// </summary>
        Start = 0,
		/// <summary>
		/// Middle
		/// </summary>
        Middle = 1,
		/// <summary>
		/// End
		/// </summary>
        End = 2
    }

	/// <summary>
	/// Represents the access priviledge to catalog.
	/// </summary>
    public enum UserPriviledges
    {
		/// <summary>
		/// Unauthorized
		/// </summary>
        Unauthorized = 0,
		/// <summary>
		/// Normal
		/// </summary>
        Normal = 1,
		/// <summary>
		/// Super
		/// </summary>
        Super = 2
    }

	/// <summary>
	/// Represents the direction of searching new field candidates.
	/// </summary>
    public enum SearchDirection
    {
		/// <summary>
		/// Search down.
		/// </summary>
        Down = 0,
		/// <summary>
		/// Search up.
		/// </summary>
        Up = 1
    }

	/// <summary>
	/// Represents the level of termbase field.
	/// </summary>
    public enum Level
    {
		/// <summary>
		/// Entry level.
		/// </summary>
        Entry = 0,
		/// <summary>
		/// Index level.
		/// </summary>
        Index = 1,
		/// <summary>
		/// Term level.
		/// </summary>
        Term = 2,
		/// <summary>
		/// Term metaData level.
		/// </summary>
        Field =3
    }

	/// <summary>
	/// Represents the termbase object type.
	/// </summary>
    public enum TermbaseObjectTypes
    {
		/// <summary>
		/// Termbase Definition. Object can be stored at a server level (Catalog database) only.
		/// </summary>
        TermbaseDefinition = -2,
		/// <summary>
		/// Filter. Can be object both stored at a server level (in Catalog Database) and at a termbase level.
		/// </summary>
		Filter = 1,
		/// <summary>
		/// Layout. Can be object both stored at a server level (in Catalog Database) and at a termbase level.
		/// </summary>
		Layout = 2,
		/// <summary>
		/// Input Model. Can be object both stored at a server level (in Catalog Database) and at a termbase level.
		/// </summary>
		InputModel = 3,
		/// <summary>
		/// Export. Have aplpiccation at a termbase level only.
		/// </summary>
		Export = 4,
		/// <summary>
		/// Import. Have aplpiccation at a termbase level only.
		/// </summary>
		Import = 5
    }

	/// <summary>
	/// Represents the field types.
	/// </summary>
    public enum FieldTypes
    {
		/// <summary>
		/// Text
		/// </summary>
        Text = 0,
		/// <summary>
		/// Number
		/// </summary>
        Number = 1,
		/// <summary>
		/// Boolean
		/// </summary>
        Boolean = 2,
		/// <summary>
		/// DateTime
		/// </summary>
        DateTime = 3,
		/// <summary>
		/// Picklist
		/// </summary>
        Picklist = 4,
		/// <summary>
		/// MultimediaFile (path only in the termbase)
		/// </summary>
        MultimediaFile = 5
    }
    #endregion

}
