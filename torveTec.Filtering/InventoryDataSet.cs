/*
 * Defines an in-memory DataSet schema for an inventory. The constructor builds each table through
 * Add, which puts an auto-increment ID key in front and gives string columns an empty default, and
 * then links the tables by name with Relate. Every table is an InventoryTable, whose row-type
 * overrides make new and loaded rows come out as the typed row classes, and whose enumerator skips
 * deleted rows. The row classes read columns through InventoryRow.Get, so a DBNull column yields a
 * fixed fallback instead of a cast error. The relation names given to Relate are the names
 * ItemsRow passes to GetChildRows, so the two must stay equal.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;

namespace torveTec.Filtering
{
	/// <summary>
	/// The data file: eight tables with upper-case columns, Int32 ID keys that auto-increment from
	/// 0 and are set from NewRow(), and the relations the filters and reports name.
	/// </summary>
	public class InventoryDataSet : DataSet
	{
		public ItemsDataTable ItemsTable { get; private set; }
		public InventoryTable<LocationRow> LocationTable { get; private set; }
		public InventoryTable<CategoryRow> CategoryTable { get; private set; }
		public InventoryTable<DataRow> ProviderTable { get; private set; }
		public InventoryTable<PolicyRow> PolicyTable { get; private set; }
		public InventoryTable<WarrantyRow> WarrantyTable { get; private set; }
		public InventoryTable<ImagesRow> ImageTable { get; private set; }
		public InventoryTable<DataRow> BeneficiaryTable { get; private set; }

		public InventoryDataSet()
		{
			DataSetName = "InventoryDataSet";
			// Columns are passed as name/type pairs, which Add reads two at a time, so each name
			// must be followed by its Type.
			ItemsTable = Add(new ItemsDataTable(), "Items",
				"DESCRIPTION", typeof(string), "MODEL", typeof(string), "SERIAL", typeof(string),
				"LOCATION_ID", typeof(int), "CAT_ID", typeof(int), "QTY", typeof(int),
				"COST", typeof(decimal), "VALUE", typeof(decimal), "PURCHASED", typeof(DateTime),
				"PFROM", typeof(string), "RECEIPT_LOCATION", typeof(string), "VALUED", typeof(DateTime),
				"VTYPE", typeof(short), "CONDITION", typeof(short), "IPOLICY", typeof(int),
				"BENEFICIARY", typeof(int), "NOTE", typeof(string));
			// A default of 0 must match a LOCATION row with ID 0 under the constrained
			// FK_LOCATION_Items relation, so such a row must exist before an item is added without
			// a location.
			ItemsTable.Columns["LOCATION_ID"].DefaultValue = 0;
			ItemsTable.Columns["VTYPE"].DefaultValue = 0;
			LocationTable = Add(new InventoryTable<LocationRow>(), "LOCATION", "NAME", typeof(string));
			CategoryTable = Add(new InventoryTable<CategoryRow>(), "CATEGORY", "NAME", typeof(string));
			ProviderTable = Add(new InventoryTable<DataRow>(), "PROVIDER", "NAME", typeof(string),
				"CONTACT", typeof(string), "PHONE", typeof(string), "EMAIL", typeof(string), "WEB", typeof(string));
			PolicyTable = Add(new InventoryTable<PolicyRow>(), "POLICY", "NAME", typeof(string),
				"NUMBER", typeof(string), "TERM", typeof(string), "LOCATED", typeof(string),
				"EXPIRES", typeof(DateTime), "SUM_INSURED", typeof(decimal), "TYPE", typeof(int),
				"PROVIDER_ID", typeof(int));
			WarrantyTable = Add(new InventoryTable<WarrantyRow>(), "WARRANTY", "ITEM_ID", typeof(int),
				"POLICY_ID", typeof(int), "TERM", typeof(string), "EXPIRES", typeof(DateTime));
			ImageTable = Add(new InventoryTable<ImagesRow>(), "IMAGES", "ITEM_ID", typeof(int),
				"FILENAME", typeof(string), "INFO", typeof(string));
			BeneficiaryTable = Add(new InventoryTable<DataRow>(), "HEIRS", "FIRST", typeof(string),
				"MIDDLE", typeof(string), "SURNAME", typeof(string));

			// Deleting a location, an item, a policy or a provider deletes what hangs on it, as the
			// managers' delete messages say. CAT_ID, IPOLICY and BENEFICIARY store -1 for "none",
			// which no parent row has, so those relations carry no constraint.
			Relate("FK_LOCATION_Items", LocationTable, ItemsTable, "LOCATION_ID", true);
			// Passing false builds the relation without a foreign-key constraint; GetChildRows and
			// GetParentRow still follow it.
			Relate("FK_CATEGORY_Items", CategoryTable, ItemsTable, "CAT_ID", false);
			Relate("POLICY_ITEMS", PolicyTable, ItemsTable, "IPOLICY", false);
			Relate("HEIRS_ITEMS", BeneficiaryTable, ItemsTable, "BENEFICIARY", false);
			Relate("ITEMS_WARRANTY", ItemsTable, WarrantyTable, "ITEM_ID", true);
			Relate("FK_Items_IMAGES", ItemsTable, ImageTable, "ITEM_ID", true);
			Relate("FK_POLICY_WARRANTY", PolicyTable, WarrantyTable, "POLICY_ID", true);
			Relate("FK_PROVIDER_POLICY", ProviderTable, PolicyTable, "PROVIDER_ID", true);
		}

		/// <summary>
		/// Generic so each caller gets back its own table subclass. ID is added before the listed
		/// columns, so it is always column 0.
		/// </summary>
		T Add<T>(T table, string name, params object[] columns) where T : DataTable
		{
			table.TableName = name;
			DataColumn id = table.Columns.Add("ID", typeof(int));
			id.AutoIncrement = true;
			id.AutoIncrementSeed = 0;
			id.AutoIncrementStep = 1;
			// The primary key is what Rows.Find in FindByID searches, and it keeps ID unique for
			// the parent side of every relation.
			table.PrimaryKey = new DataColumn[] { id };
			for (int i = 0; i < columns.Length; i += 2)
			{
				DataColumn column = table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
				if (column.DataType == typeof(string))
				{
					column.DefaultValue = "";
				}
			}
			// The table must be in this DataSet's Tables before Relate runs, because a relation
			// can only join tables of the same DataSet.
			Tables.Add(table);
			return table;
		}

		void Relate(string name, DataTable parent, DataTable child, string column, bool constrained)
		{
			// Every parent is joined on the ID column that Add created for it.
			Relations.Add(name, parent.Columns["ID"], child.Columns[column], constrained);
		}

		/// <summary>A table of typed rows, enumerable over its rows and searchable by ID.</summary>
		public class InventoryTable<TRow> : DataTable, IEnumerable where TRow : DataRow
		{
			/// <summary>
			/// Rows.Count includes rows marked Deleted, so this can be larger than the number of
			/// rows the enumerator yields.
			/// </summary>
			public int Count
			{
				get { return Rows.Count; }
			}
			public TRow FindByID(int id)
			{
				// Returns null when no row has that key.
				return (TRow)Rows.Find(id);
			}
			/// <summary>The rows that are there: a row deleted from a saved file stays in Rows until the next save.</summary>
			public IEnumerator GetEnumerator()
			{
				foreach (DataRow row in Rows)
					if (row.RowState != DataRowState.Deleted)
						yield return row;
			}
			/// <summary>
			/// Together with NewRowFromBuilder, this makes NewRow, loading and child-row arrays use
			/// TRow instead of plain DataRow.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(TRow);
			}
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				// The NonPublic flag lets this reach protected constructors, such as DataRow's own
				// when TRow is DataRow. TRow needs a constructor that takes a DataRowBuilder.
				return (DataRow)Activator.CreateInstance(typeof(TRow),
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, new object[] { builder }, null);
			}
		}

		public class ItemsDataTable : InventoryTable<ItemsRow>
		{
			/// <summary>
			/// Each accessor looks up the column by name on every call.
			/// </summary>
			public DataColumn VALUEDColumn { get { return Columns["VALUED"]; } }
			public DataColumn PURCHASEDColumn { get { return Columns["PURCHASED"]; } }
			public DataColumn QTYColumn { get { return Columns["QTY"]; } }
			public DataColumn COSTColumn { get { return Columns["COST"]; } }
			public DataColumn VALUEColumn { get { return Columns["VALUE"]; } }
			public DataColumn CONDITIONColumn { get { return Columns["CONDITION"]; } }
			public DataColumn CAT_IDColumn { get { return Columns["CAT_ID"]; } }
		}

		/// <summary>A typed row; a DBNull value reads as the given "none" value.</summary>
		public class InventoryRow : DataRow
		{
			protected InventoryRow(DataRowBuilder builder) : base(builder)
			{
			}
			/// <summary>
			/// (T)value unboxes, so T must match the column's stored type exactly. VTYPE is a short
			/// column, so its getter passes (short)0, because Get with an int fallback would throw
			/// InvalidCastException. Reading a row marked Deleted throws here, since it has no
			/// current values.
			/// </summary>
			protected T Get<T>(string column, T none)
			{
				object value = this[column];
				return value is DBNull ? none : (T)value;
			}
			public int ID
			{
				// DBNull reads as 0, which is also the ID the first row of any table receives.
				get { return Get("ID", 0); }
			}
		}

		public class NamedRow : InventoryRow
		{
			protected NamedRow(DataRowBuilder builder) : base(builder)
			{
			}
			public string NAME
			{
				get { return Get("NAME", ""); }
			}
		}

		public class ItemsRow : InventoryRow
		{
			public ItemsRow(DataRowBuilder builder) : base(builder)
			{
			}
			public string DESCRIPTION { get { return Get("DESCRIPTION", ""); } }
			public string MODEL { get { return Get("MODEL", ""); } }
			public string SERIAL { get { return Get("SERIAL", ""); } }
			public string NOTE { get { return Get("NOTE", ""); } }
			public string PFROM { get { return Get("PFROM", ""); } }
			public string RECEIPT_LOCATION { get { return Get("RECEIPT_LOCATION", ""); } }
			public int LOCATION_ID { get { return Get("LOCATION_ID", 0); } }
			public int CAT_ID { get { return Get("CAT_ID", -1); } }
			public int QTY { get { return Get("QTY", 0); } }
			public decimal COST { get { return Get("COST", 0m); } }
			/// <summary>
			/// DBNull reads as the date on which the property is read, and nothing is stored.
			/// </summary>
			public DateTime PURCHASED { get { return Get("PURCHASED", DateTime.Today); } }
			public decimal VALUE
			{
				get { return Get("VALUE", 0m); }
				// Writing marks the row Modified.
				set { this["VALUE"] = value; }
			}
			public DateTime VALUED
			{
				get { return Get("VALUED", DateTime.Today); }
				set { this["VALUED"] = value; }
			}
			public short VTYPE
			{
				get { return Get("VTYPE", (short)0); }
				set { this["VTYPE"] = value; }
			}
			public short CONDITION
			{
				get { return Get("CONDITION", (short)0); }
				set { this["CONDITION"] = value; }
			}
			public int IPOLICY
			{
				get { return Get("IPOLICY", -1); }
				set { this["IPOLICY"] = value; }
			}
			public int BENEFICIARY
			{
				get { return Get("BENEFICIARY", -1); }
				set { this["BENEFICIARY"] = value; }
			}
			/// <summary>
			/// Tells a DBNull apart from a stored -1, which the IPOLICY getter cannot do because
			/// both read as -1.
			/// </summary>
			public bool IsIPOLICYNull()
			{
				return IsNull("IPOLICY");
			}
			public bool IsBENEFICIARYNull()
			{
				return IsNull("BENEFICIARY");
			}
			public WarrantyRow[] GetWarrantyRows()
			{
				// The cast works because GetChildRows builds its array from the child table's row
				// type, which GetRowType sets to WarrantyRow.
				return (WarrantyRow[])GetChildRows("ITEMS_WARRANTY");
			}
			public ImagesRow[] GetImagesRows()
			{
				return (ImagesRow[])GetChildRows("FK_Items_IMAGES");
			}
		}

		public class LocationRow : NamedRow
		{
			public LocationRow(DataRowBuilder builder) : base(builder)
			{
			}
		}

		public class CategoryRow : NamedRow
		{
			public CategoryRow(DataRowBuilder builder) : base(builder)
			{
			}
		}

		public class PolicyRow : NamedRow
		{
			public PolicyRow(DataRowBuilder builder) : base(builder)
			{
			}
			public int TYPE { get { return Get("TYPE", 0); } }
			public DateTime EXPIRES { get { return Get("EXPIRES", DateTime.Today); } }
		}

		public class WarrantyRow : InventoryRow
		{
			public WarrantyRow(DataRowBuilder builder) : base(builder)
			{
			}
			/// <summary>
			/// Reads -1 for DBNull; the constrained FK_POLICY_WARRANTY relation accepts DBNull in
			/// POLICY_ID.
			/// </summary>
			public int POLICY_ID { get { return Get("POLICY_ID", -1); } }
			public DateTime EXPIRES { get { return Get("EXPIRES", DateTime.Today); } }
			/// <summary>
			/// EXPIRES reads today's date for DBNull, so this is the only way to find a warranty
			/// with no expiry.
			/// </summary>
			public bool IsEXPIRESNull()
			{
				return IsNull("EXPIRES");
			}
		}

		public class ImagesRow : InventoryRow
		{
			public ImagesRow(DataRowBuilder builder) : base(builder)
			{
			}
			public string FILENAME
			{
				get { return Get("FILENAME", ""); }
			}
		}
	}
}
