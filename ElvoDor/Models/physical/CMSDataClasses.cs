/*
 * Maps the CMS database to LINQ to SQL. CMSDBDataContext exposes tables for Content, Menu, Page,
 * Website and Usr and wraps stored procedures and functions; the entity classes carry their column
 * and association mapping in attributes. Each entity setter raises PropertyChanging before a real
 * change and PropertyChanged after it, which is how the context tracks edits. Paired associations
 * (Page to Content, Page to child Page, Website to Menu) keep both ends and the key field in step:
 * the single-reference setter updates the owner's EntitySet, and that set's attach and detach
 * callbacks call back into the setter. Each entity derives from CrudModel and routes OnValidate to
 * its ValidateBeforeSave.
 */
namespace ElvoDor.Models.physical
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Web.Mvc;
	using BulletOnRails4NET.Models;
	
	
	/// <summary>
	/// The table and function mapping for the whole context comes from the attributes on this
	/// class, on its methods and on the entity classes below.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="dorlerix_simplecms_db_test")]
	public class CMSDBDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// One static AttributeMappingSource is shared by every constructor that takes no mapping
		/// source, so the attribute mapping is built once and reused by each new context.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		/// <summary>
		/// The named connection string must exist in configuration; otherwise the indexer returns
		/// null and this constructor throws. Its providerName chooses the connection: with
		/// System.Data.SqlClient it is a SqlConnection.
		/// </summary>
		public CMSDBDataContext() : 
				base(CreateConnection(global::System.Configuration.ConfigurationManager.ConnectionStrings["dorlerix_simplecms_db_testConnectionString"]), mappingSource)
		{
		}
		
		private static System.Data.IDbConnection CreateConnection(global::System.Configuration.ConnectionStringSettings settings)
		{
			// The provider invariant name in the settings picks the factory, and GetFactory throws
			// when that provider isn't registered. The connection is created here but not opened;
			// the DataContext opens it when a query or SubmitChanges needs it.
			System.Data.Common.DbConnection connection = System.Data.Common.DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
			connection.ConnectionString = settings.ConnectionString;
			return connection;
		}
		
		/// <summary>
		/// The string may be a connection string or a database file path, as DataContext accepts;
		/// the shared attribute mapping is used.
		/// </summary>
		public CMSDBDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		public CMSDBDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}

        /// <summary>
        /// These two overloads let a caller supply its own mapping source in place of the shared
        /// attribute mapping; the parameter hides the static field of the same name.
        /// </summary>
        public CMSDBDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
		    base(connection, mappingSource)
		{
		}
		
		public CMSDBDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// GetTable returns the context's table for the entity type; queries written against it are
		/// translated to SQL and run only when enumerated.
		/// </summary>
		public System.Data.Linq.Table<Content> Contents
		{
			get
			{
				return this.GetTable<Content>();
			}
		}
		
		public System.Data.Linq.Table<Menu> Menus
		{
			get
			{
				return this.GetTable<Menu>();
			}
		}
		
		public System.Data.Linq.Table<Website> Websites
		{
			get
			{
				return this.GetTable<Website>();
			}
		}
		
		public System.Data.Linq.Table<Usr> Usrs
		{
			get
			{
				return this.GetTable<Usr>();
			}
		}
		
		public System.Data.Linq.Table<Page> Pages
		{
			get
			{
				return this.GetTable<Page>();
			}
		}
		
		/// <summary>
		/// ExecuteMethodCall reads the FunctionAttribute and ParameterAttribute mappings from the
		/// MethodInfo of the calling method. The arguments therefore have to line up with the
		/// procedure's parameters in order and meaning. A parameter without a Name maps by its C#
		/// name, as website_id does. The procedure's return code comes back as the int.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dorlerix_simplecms_app.ClearGeneratedPages")]
		public int ClearGeneratedPages([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> website_id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), website_id);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Rows the procedure returns are materialized as Content entities. An ISingleResult can be
		/// enumerated only once, so a caller that needs the rows twice has to copy them first, for
		/// example with ToList.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dorlerix_simplecms_app.GetContentsForPage")]
		public ISingleResult<Content> GetContentsForPage([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> page_id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), page_id, username);
			return ((ISingleResult<Content>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Yields Page entities for the website, with the same single-enumeration limit as
		/// GetContentsForPage.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dorlerix_simplecms_app.GetPagesForWebsite")]
		public ISingleResult<Page> GetPagesForWebsite([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> website_id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), website_id, username);
			return ((ISingleResult<Page>)(result.ReturnValue));
		}
		
		/// <summary>
		/// IsComposable marks this and the next two content methods as database functions rather
		/// than procedures. Their ReturnValue comes back as object without a cast, so a caller has
		/// to cast it to the type the function returns.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.ContentDelete", IsComposable=true)]
		public object ContentDelete([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ID", DbType="Int")] System.Nullable<int> iD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			return this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), iD, username).ReturnValue;
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.ContentInsert", IsComposable=true)]
		public object ContentInsert([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Title", DbType="NVarChar(150)")] string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Html", DbType="NVarChar(MAX)")] string html, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ElementMatchCriteria", DbType="NVarChar(150)")] string elementMatchCriteria, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageID", DbType="Int")] System.Nullable<int> pageID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AttributeToMatch", DbType="NVarChar(50)")] string attributeToMatch, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			return this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), title, html, elementMatchCriteria, pageID, attributeToMatch, username).ReturnValue;
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.ContentUpdate", IsComposable=true)]
		public object ContentUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ID", DbType="Int")] System.Nullable<int> iD, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Title", DbType="NVarChar(150)")] string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Html", DbType="NVarChar(MAX)")] string html, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ElementMatchCriteria", DbType="NVarChar(150)")] string elementMatchCriteria, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageID", DbType="Int")] System.Nullable<int> pageID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AttributeToMatch", DbType="NVarChar(50)")] string attributeToMatch, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			return this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), iD, title, html, elementMatchCriteria, pageID, attributeToMatch, username).ReturnValue;
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.PageDelete")]
		public int PageDelete([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ID", DbType="Int")] System.Nullable<int> iD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), iD, username);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Like PageDelete and PageUpdate, a plain procedure whose return code comes back as an
		/// int; a failure shows up as an exception.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.PageInsert")]
		public int PageInsert([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Title", DbType="NVarChar(150)")] string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Position", DbType="Int")] System.Nullable<int> position, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ParentPageID", DbType="Int")] System.Nullable<int> parentPageID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Url", DbType="NVarChar(150)")] string url, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Folder", DbType="NVarChar(150)")] string folder, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="WebsiteID", DbType="Int")] System.Nullable<int> websiteID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="InMenu", DbType="Bit")] System.Nullable<bool> inMenu, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Description", DbType="NVarChar(255)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Keywords", DbType="NVarChar(255)")] string keywords, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomHeadContent", DbType="NVarChar(MAX)")] string customHeadContent, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), title, position, parentPageID, url, folder, websiteID, inMenu, description, keywords, customHeadContent, username);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes PageInsert's arguments with the page ID first; ExecuteMethodCall passes them by
		/// position, so this order has to stay in step with the procedure.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.PageUpdate")]
		public int PageUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ID", DbType="Int")] System.Nullable<int> iD, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Title", DbType="NVarChar(150)")] string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Position", DbType="Int")] System.Nullable<int> position, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ParentPageID", DbType="Int")] System.Nullable<int> parentPageID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Url", DbType="NVarChar(150)")] string url, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Folder", DbType="NVarChar(150)")] string folder, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="WebsiteID", DbType="Int")] System.Nullable<int> websiteID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="InMenu", DbType="Bit")] System.Nullable<bool> inMenu, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Description", DbType="NVarChar(255)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Keywords", DbType="NVarChar(255)")] string keywords, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomHeadContent", DbType="NVarChar(MAX)")] string customHeadContent, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(50)")] string username)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), iD, title, position, parentPageID, url, folder, websiteID, inMenu, description, keywords, customHeadContent, username);
			return ((int)(result.ReturnValue));
		}
	}
	
	/// <summary>
	/// A content row belonging to one page: its Title and Html, the ElementMatchCriteria and
	/// AttributeToMatch columns, and its PageID. The Bind exclusion names id as a property that MVC
	/// model binding leaves out.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Content")]
    [BindAttribute(Exclude = "id")]
	public class Content : CrudModel, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared args instance with an empty property name is sent for every change. The empty
		/// name tells listeners that any property may be changing, which is enough for the LINQ to
		/// SQL change tracker to copy the original values before the first edit.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ID;
		
		private string _Title;
		
		private string _Html;
		
		private string _ElementMatchCriteria;
		
		private int _PageID;
		
		private string _AttributeToMatch;
		
		/// <summary>
		/// EntityRef is a struct, so with no constructor code this field starts neither loaded nor
		/// assigned; while it stays that way, PageID can be changed directly.
		/// </summary>
		private EntityRef<Page> _Page;

        public Content()
        {

        }
		
		/// <summary>
		/// Storage="_ID" makes LINQ to SQL read and write the field directly, so loading rows
		/// bypasses the setter and raises no events. The database generates the value, and
		/// AutoSync.OnInsert copies it back after SubmitChanges inserts the row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				// Every setter here follows this pattern. An unchanged value causes no write and
				// no events. Otherwise the order is PropertyChanging, the assignment, then
				// PropertyChanged, so the tracker sees the old value before it is replaced.
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		/// <summary>
		/// The setter accepts null, but the column is NOT NULL, so a null Title fails only when the
		/// row is written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(150) NOT NULL", CanBeNull=false)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				// Strings compare by value here, so assigning an equal string raises nothing.
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Html", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string Html
		{
			get
			{
				return this._Html;
			}
			set
			{
				if ((this._Html != value))
				{
					this.SendPropertyChanging();
					this._Html = value;
					this.SendPropertyChanged("Html");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ElementMatchCriteria", DbType="NVarChar(150) NOT NULL", CanBeNull=false)]
		public string ElementMatchCriteria
		{
			get
			{
				return this._ElementMatchCriteria;
			}
			set
			{
				if ((this._ElementMatchCriteria != value))
				{
					this.SendPropertyChanging();
					this._ElementMatchCriteria = value;
					this.SendPropertyChanged("ElementMatchCriteria");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PageID", DbType="Int NOT NULL")]
		public int PageID
		{
			get
			{
				return this._PageID;
			}
			set
			{
				if ((this._PageID != value))
				{
					// Once the Page reference has been loaded or assigned, the key can change only
					// through the Page property. Changing PageID alone would leave Page and PageID
					// disagreeing, so this throws ForeignKeyReferenceAlreadyHasValueException
					// instead.
					if (this._Page.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PageID = value;
					this.SendPropertyChanged("PageID");
				}
			}
		}
		
		/// <summary>
		/// NChar(40) is fixed width, so values read back from SQL Server are padded with trailing
		/// spaces to 40 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttributeToMatch", DbType="NChar(40)")]
		public string AttributeToMatch
		{
			get
			{
				return this._AttributeToMatch;
			}
			set
			{
				if ((this._AttributeToMatch != value))
				{
					this.SendPropertyChanging();
					this._AttributeToMatch = value;
					this.SendPropertyChanged("AttributeToMatch");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this as the end that holds the key: PageID refers to Page.ID, and
		/// Page.Contents is the other end of the same Page_Content association.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Page_Content", Storage="_Page", ThisKey="PageID", OtherKey="ID", IsForeignKey=true)]
		public Page Page
		{
			get
			{
				return this._Page.Entity;
			}
			set
			{
				Page previousValue = this._Page.Entity;
				// The second test lets the first assignment through even when the value equals the
				// still-unset Entity, so assigning null also marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Page.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so when detach_Contents sets
						// Page to null the setter finds previousValue null and already assigned,
						// and returns at once instead of recursing.
						this._Page.Entity = null;
						previousValue.Contents.Remove(this);
					}
					// Likewise the new page is stored before Contents.Add, so attach_Contents
					// setting Page to the same page changes nothing. Example: moving content from
					// page 3 to page 5 removes it from page 3's Contents, adds it to page 5's
					// Contents and sets PageID to 5; assigning null sets PageID to 0.
					this._Page.Entity = value;
					if ((value != null))
					{
						value.Contents.Add(this);
						// Copies the page's ID as it stands at this moment, so a page that has not
						// been inserted yet gives 0.
						this._PageID = value.ID;
					}
					else
					{
						this._PageID = default(int);
					}
					this.SendPropertyChanged("Page");
				}
			}
		}
		
		/// <summary>
		/// The DataContext subscribes to these events when it tracks the entity; with no
		/// subscribers, the Send methods do nothing.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args instance on each call carries the changed property's name, unlike the shared
		/// empty-named instance used for PropertyChanging.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// LINQ to SQL finds a private OnValidate(ChangeAction) by name and calls it for each
		/// insert, update and delete during SubmitChanges. The action is ignored, so CrudModel's
		/// ValidateBeforeSave runs in all three cases, and any exception it throws comes out of
		/// SubmitChanges.
		/// </summary>
		private void OnValidate(ChangeAction action)
		{
			this.ValidateBeforeSave();
		}

        /// <summary>
        /// GetId and GetAsLabel give CrudModel the row's key and display text; Content is labelled
        /// by its Title.
        /// </summary>
        public override int GetId()
        {
            return this.ID;
        }

        public override string GetAsLabel()
        {
            return this.Title;
        }

	}
	
	/// <summary>
	/// A menu of a website: a nullable start and end level, the ElementMatchCriteria and
	/// AttributeToMatch pair that Content also has, and the WebsiteID it belongs to, linked through
	/// the Website_Menu association.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Menus")]
    [BindAttribute(Exclude = "id")]
	public class Menu : CrudModel, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Uses the same shared empty-named args and setter pattern as Content.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ID;
		
		private System.Nullable<int> _StartLevel;
		
		private System.Nullable<int> _EndLevel;
		
		private string _ElementMatchCriteria;
		
		private int _WebsiteID;
		
		private string _AttributeToMatch;
		
		private EntityRef<Website> _Website;

        public Menu()
        {
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartLevel", DbType="Int")]
        public System.Nullable<int> StartLevel
		{
			get
			{
				return this._StartLevel;
			}
			set
			{
				// Nullable comparison is lifted: two nulls count as equal and raise nothing, while
				// null against 0 counts as a change.
				if ((this._StartLevel != value))
				{
					this.SendPropertyChanging();
					this._StartLevel = value;
					this.SendPropertyChanged("StartLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndLevel", DbType="Int")]
        public System.Nullable<int> EndLevel
		{
			get
			{
				return this._EndLevel;
			}
			set
			{
				if ((this._EndLevel != value))
				{
					this.SendPropertyChanging();
					this._EndLevel = value;
                    this.SendPropertyChanged("EndLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ElementMatchCriteria", DbType="NVarChar(150) NOT NULL", CanBeNull=false)]
		public string ElementMatchCriteria
		{
			get
			{
				return this._ElementMatchCriteria;
			}
			set
			{
				if ((this._ElementMatchCriteria != value))
				{
					this.SendPropertyChanging();
					this._ElementMatchCriteria = value;
					this.SendPropertyChanged("ElementMatchCriteria");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WebsiteID", DbType="Int NOT NULL")]
		public int WebsiteID
		{
			get
			{
				return this._WebsiteID;
			}
			set
			{
				if ((this._WebsiteID != value))
				{
					// As with Content.PageID, the key can't change on its own once the Website
					// reference has been loaded or assigned.
					if (this._Website.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WebsiteID = value;
					this.SendPropertyChanged("WebsiteID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttributeToMatch", DbType="NChar(40)")]
		public string AttributeToMatch
		{
			get
			{
				return this._AttributeToMatch;
			}
			set
			{
				if ((this._AttributeToMatch != value))
				{
					this.SendPropertyChanging();
					this._AttributeToMatch = value;
					this.SendPropertyChanged("AttributeToMatch");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Website_Menu", Storage="_Website", ThisKey="WebsiteID", OtherKey="ID", IsForeignKey=true)]
		public Website Website
		{
			get
			{
				return this._Website.Entity;
			}
			set
			{
				// Follows the same two-sided update as Content.Page. Clearing the reference before
				// Menus.Remove and storing the new one before Menus.Add stop detach_Menus and
				// attach_Menus from re-entering this setter. Assigning null leaves WebsiteID at 0.
				Website previousValue = this._Website.Entity;
				if (((previousValue != value) 
							|| (this._Website.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Website.Entity = null;
						previousValue.Menus.Remove(this);
					}
					this._Website.Entity = value;
					if ((value != null))
					{
						value.Menus.Add(this);
						this._WebsiteID = value.ID;
					}
					else
					{
						this._WebsiteID = default(int);
					}
					this.SendPropertyChanged("Website");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void OnValidate(ChangeAction action)
		{
			this.ValidateBeforeSave();
		}
        public override int GetId()
        {
            return this.ID;
        }

        public override string GetAsLabel()
        {
            // The label comes from a nullable NChar(40) column, so it can be null or carry
            // trailing spaces.
            return this.AttributeToMatch;
        }
	}
	
	/// <summary>
	/// A page of a website; pages nest through ParentPageID (Pages are the children, ParentPage the parent).
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Pages")]
    [BindAttribute(Exclude = "id")]
	public class Page : CrudModel, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ID;
		
		private string _Title;
		
		private int _Position;
		
		/// <summary>
		/// Null means no parent: clearing ParentPage sets this to null rather than 0.
		/// </summary>
		private System.Nullable<int> _ParentPageID;
		
		private string _Url;
		
		private string _Folder;
		
		/// <summary>
		/// No association is mapped for WebsiteID, so unlike ParentPageID it can be set at any
		/// time, and no Website reference is kept in step with it.
		/// </summary>
		private System.Nullable<int> _WebsiteID;
		
		private bool _InMenu;
		
		private string _Description;
		
		private string _Keywords;
		
		private string _CustomHeadContent;
		
		private string _FullUrl;
		
		private EntitySet<Content> _Contents;
		
		private EntitySet<Page> _Pages;
		
		private EntityRef<Page> _ParentPage;
		
		/// <summary>
		/// Each EntitySet gets attach and detach callbacks. Adding a Content or child Page to the
		/// set points its Page or ParentPage back at this page, and removing it clears that
		/// reference.
		/// </summary>
		public Page()
		{
			this._Contents = new EntitySet<Content>(new Action<Content>(this.attach_Contents), new Action<Content>(this.detach_Contents));
			this._Pages = new EntitySet<Page>(new Action<Page>(this.attach_Pages), new Action<Page>(this.detach_Pages));
			// default(EntityRef<Page>) is an empty reference that is neither loaded nor assigned,
			// so ParentPageID can still be set directly.
			this._ParentPage = default(EntityRef<Page>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(150) NOT NULL", CanBeNull=false)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Position", DbType="Int NOT NULL")]
		public int Position
		{
			get
			{
				return this._Position;
			}
			set
			{
				if ((this._Position != value))
				{
					this.SendPropertyChanging();
					this._Position = value;
					this.SendPropertyChanged("Position");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentPageID", DbType="Int")]
		public System.Nullable<int> ParentPageID
		{
			get
			{
				return this._ParentPageID;
			}
			set
			{
				if ((this._ParentPageID != value))
				{
					// Changing the parent by key throws once ParentPage has been loaded or
					// assigned; after that the parent has to be changed through ParentPage.
					if (this._ParentPage.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentPageID = value;
					this.SendPropertyChanged("ParentPageID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Url", DbType="NVarChar(150)")]
		public string Url
		{
			get
			{
				return this._Url;
			}
			set
			{
				if ((this._Url != value))
				{
					this.SendPropertyChanging();
					this._Url = value;
					this.SendPropertyChanged("Url");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Folder", DbType="NVarChar(150)")]
		public string Folder
		{
			get
			{
				return this._Folder;
			}
			set
			{
				if ((this._Folder != value))
				{
					this.SendPropertyChanging();
					this._Folder = value;
					this.SendPropertyChanged("Folder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WebsiteID", DbType="Int")]
		public System.Nullable<int> WebsiteID
		{
			get
			{
				return this._WebsiteID;
			}
			set
			{
				if ((this._WebsiteID != value))
				{
					this.SendPropertyChanging();
					this._WebsiteID = value;
					this.SendPropertyChanged("WebsiteID");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a non-nullable bool, so a new page starts with InMenu false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InMenu", DbType="Bit NOT NULL")]
		public bool InMenu
		{
			get
			{
				return this._InMenu;
			}
			set
			{
				if ((this._InMenu != value))
				{
					this.SendPropertyChanging();
					this._InMenu = value;
					this.SendPropertyChanged("InMenu");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(255)")]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Keywords", DbType="NVarChar(255)")]
		public string Keywords
		{
			get
			{
				return this._Keywords;
			}
			set
			{
				if ((this._Keywords != value))
				{
					this.SendPropertyChanging();
					this._Keywords = value;
					this.SendPropertyChanged("Keywords");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomHeadContent", DbType="NVarChar(MAX)")]
		public string CustomHeadContent
		{
			get
			{
				return this._CustomHeadContent;
			}
			set
			{
				if ((this._CustomHeadContent != value))
				{
					this.SendPropertyChanging();
					this._CustomHeadContent = value;
					this.SendPropertyChanged("CustomHeadContent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FullUrl", DbType="NVarChar(255)")]
		public string FullUrl
		{
			get
			{
				return this._FullUrl;
			}
			set
			{
				if ((this._FullUrl != value))
				{
					this.SendPropertyChanging();
					this._FullUrl = value;
					this.SendPropertyChanged("FullUrl");
				}
			}
		}
		
		/// <summary>
		/// The set holds the Content rows whose PageID equals this ID. Assign refills the same
		/// EntitySet instance, so the callbacks set in the constructor stay attached.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Page_Content", Storage="_Contents", ThisKey="ID", OtherKey="PageID")]
		public EntitySet<Content> Contents
		{
			get
			{
				return this._Contents;
			}
			set
			{
				this._Contents.Assign(value);
			}
		}
		
		/// <summary>
		/// Page_Page is a self-association: Pages holds the pages whose ParentPageID equals this
		/// ID, and ParentPage is the foreign-key end of the same link.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Page_Page", Storage="_Pages", ThisKey="ID", OtherKey="ParentPageID")]
		public EntitySet<Page> Pages
		{
			get
			{
				return this._Pages;
			}
			set
			{
				this._Pages.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Page_Page", Storage="_ParentPage", ThisKey="ParentPageID", OtherKey="ID", IsForeignKey=true)]
		public Page ParentPage
		{
			get
			{
				return this._ParentPage.Entity;
			}
			set
			{
				// Follows the same two-sided update as Content.Page, except that clearing the
				// parent sets ParentPageID to null. Example: moving a page under page 12 removes
				// it from its old parent's Pages, adds it to page 12's Pages and sets ParentPageID
				// to 12.
				Page previousValue = this._ParentPage.Entity;
				if (((previousValue != value) 
							|| (this._ParentPage.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ParentPage.Entity = null;
						previousValue.Pages.Remove(this);
					}
					this._ParentPage.Entity = value;
					if ((value != null))
					{
						value.Pages.Add(this);
						this._ParentPageID = value.ID;
					}
					else
					{
						this._ParentPageID = default(Nullable<int>);
					}
					this.SendPropertyChanged("ParentPage");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void OnValidate(ChangeAction action)
		{
			this.ValidateBeforeSave();
		}

        public override int GetId()
        {
            return this.ID;
        }

        public override string GetAsLabel()
        {
            // Pages are labelled by Title.
            return this.Title;
        }
		
		/// <summary>
		/// Runs when a Content enters the Contents set: it raises PropertyChanging for this page,
		/// then points the content's Page here, which also sets its PageID.
		/// </summary>
		private void attach_Contents(Content entity)
		{
			this.SendPropertyChanging();
			entity.Page = this;
		}
		
		/// <summary>
		/// Runs when a Content leaves the set; setting its Page to null also resets its PageID to
		/// 0.
		/// </summary>
		private void detach_Contents(Content entity)
		{
			this.SendPropertyChanging();
			entity.Page = null;
		}
		
		/// <summary>
		/// Adding a child page points its ParentPage here and sets its ParentPageID to this ID.
		/// </summary>
		private void attach_Pages(Page entity)
		{
			this.SendPropertyChanging();
			entity.ParentPage = this;
		}
		
		/// <summary>
		/// Removing a child page clears its ParentPage, which sets its ParentPageID to null.
		/// </summary>
		private void detach_Pages(Page entity)
		{
			this.SendPropertyChanging();
			entity.ParentPage = null;
		}
	}
	
	/// <summary>
	/// A website: its template (folder and main file) and the folder it is published to.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Websites")]
    [BindAttribute(Exclude = "id")]
	public class Website : CrudModel, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ID;
		
		private string _TemplateFolder;
		
		private string _TemplateMainFile;
		
		/// <summary>
		/// GenePublicController.GetWebsite copies ProductionFilePath unchanged into the logical
		/// website. It combines TemplateFolder and TemplateMainFile into the template paths there.
		/// </summary>
		private string _ProductionFilePath;
		
		private EntitySet<Menu> _Menus;
		
		public Website()
		{
			// Menus holds the Menu rows whose WebsiteID equals this ID; the callbacks keep each
			// menu's Website and WebsiteID in step as menus are added or removed.
			this._Menus = new EntitySet<Menu>(new Action<Menu>(this.attach_Menus), new Action<Menu>(this.detach_Menus));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TemplateFolder", DbType="NVarChar(150)")]
		public string TemplateFolder
		{
			get
			{
				return this._TemplateFolder;
			}
			set
			{
				if ((this._TemplateFolder != value))
				{
					this.SendPropertyChanging();
					this._TemplateFolder = value;
					this.SendPropertyChanged("TemplateFolder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TemplateMainFile", DbType="NVarChar(150)")]
		public string TemplateMainFile
		{
			get
			{
				return this._TemplateMainFile;
			}
			set
			{
				if ((this._TemplateMainFile != value))
				{
					this.SendPropertyChanging();
					this._TemplateMainFile = value;
					this.SendPropertyChanged("TemplateMainFile");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductionFilePath", DbType="NVarChar(255)")]
		public string ProductionFilePath
		{
			get
			{
				return this._ProductionFilePath;
			}
			set
			{
				if ((this._ProductionFilePath != value))
				{
					this.SendPropertyChanging();
					this._ProductionFilePath = value;
					this.SendPropertyChanged("ProductionFilePath");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Website_Menu", Storage="_Menus", ThisKey="ID", OtherKey="WebsiteID")]
		public EntitySet<Menu> Menus
		{
			get
			{
				return this._Menus;
			}
			set
			{
				this._Menus.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void OnValidate(ChangeAction action)
		{
			this.ValidateBeforeSave();
		}

        public override int GetId()
        {
            return this.ID;
        }

        public override string GetAsLabel()
        {
            // Labelled by TemplateFolder, a nullable column, so the label can be null.
            return this.TemplateFolder;
        }
		
		/// <summary>
		/// Adding a Menu to Menus points its Website here and copies this ID into its WebsiteID.
		/// </summary>
		private void attach_Menus(Menu entity)
		{
			this.SendPropertyChanging();
			entity.Website = this;
		}
		
		/// <summary>
		/// Removing a Menu clears its Website, which sets its WebsiteID to 0.
		/// </summary>
		private void detach_Menus(Menu entity)
		{
			this.SendPropertyChanging();
			entity.Website = null;
		}
	}
	
	/// <summary>
	/// A user of the CMS and the website it edits.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Usrs")]
    [BindAttribute(Exclude = "id")]
	public class Usr : CrudModel, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ID;
		
		private string _Username;
		
		/// <summary>
		/// WebsiteID is a plain key with no mapped association, so there is no Website reference to
		/// load and no check when it changes. GenePublicController.GetUserWebsiteID reads it for
		/// the signed-in user.
		/// </summary>
		private int _WebsiteID;
		
		public Usr()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		/// <summary>
		/// GetUserWebsiteID matches this against the principal's identity name through
		/// SingleOrDefault, which throws if more than one row has the same name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Username", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string Username
		{
			get
			{
				return this._Username;
			}
			set
			{
				if ((this._Username != value))
				{
					this.SendPropertyChanging();
					this._Username = value;
					this.SendPropertyChanged("Username");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WebsiteID", DbType="Int NOT NULL")]
		public int WebsiteID
		{
			get
			{
				return this._WebsiteID;
			}
			set
			{
				if ((this._WebsiteID != value))
				{
					this.SendPropertyChanging();
					this._WebsiteID = value;
					this.SendPropertyChanged("WebsiteID");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Same validation hook as Content: ValidateBeforeSave runs for every insert, update and
		/// delete of a user row.
		/// </summary>
		private void OnValidate(ChangeAction action)
		{
			this.ValidateBeforeSave();
		}

        public override int GetId()
        {
            return this.ID;
        }

        public override string GetAsLabel()
        {
            return this.Username;
        }
	}
}
