/*
 * Wraps one Entity Framework context around the application's database. It opens the connection
 * and model mapping named ezTicketEntities in configuration and exposes a DbSet for each mapped
 * table, for LINQ queries and change tracking. It also turns database procedures and one
 * composable function into typed methods. Each wrapper takes the same path: every argument becomes
 * a named ObjectParameter, a null argument becomes a typed parameter with no value so the database
 * receives NULL, and the call runs through the ObjectContext under this DbContext. Methods
 * returning int give ExecuteFunction's row count, methods returning ObjectResult stream typed
 * rows, and the IQueryable method builds a query that runs only when enumerated.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    
    /// <summary>
    /// Derives from DbContext, so each instance owns its own connection handling and change
    /// tracker, and disposing the instance releases them. Because OnModelCreating throws,
    /// everything here works against the model loaded from mapping metadata, never one built from
    /// classes and conventions.
    /// </summary>
    public class ezTicketEntities : DbContext
    {
        /// <summary>
        /// Passes "name=ezTicketEntities" to the base constructor. The name= form makes EF look
        /// that entry up in the application's connection strings and fail when it is missing,
        /// rather than treating the text as a database name. That entry has to carry the model
        /// metadata as well as the provider connection, since the DbSets and function imports below
        /// map through it.
        /// </summary>
        public ezTicketEntities()
            : base("name=ezTicketEntities")
        {
        }
    
        /// <summary>
        /// EF calls this override only when it has to build the model itself, by Code First
        /// conventions. With a connection string that carries model metadata, the model is loaded
        /// from the mapping and this method is not reached.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // UnintentionalCodeFirstException turns a connection string without model metadata
            // into an explicit failure on first use. Without it, EF would build a model by
            // convention that need not match the mapped tables, procedures or column names.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Gives access to an entity set picked by a type name held as text, returning the
        /// non-generic DbSet so callers can query, add or remove entities without a compile-time
        /// type. Type.GetType, given a name with no assembly part, searches only the assembly
        /// holding this code and mscorlib. So the name must be namespace-qualified, e.g.
        /// "WebsiteProject.Models.Account" rather than "Account", and must name a type that is part
        /// of the model.
        /// </summary>
        public DbSet Set(string name)
        {
            // When the name does not resolve, Type.GetType yields null and that null is what
            // base.Set receives, so a misspelled name fails inside base.Set rather than at this
            // line.
            return base.Set(Type.GetType(name));
        }
    
        /// <summary>
        /// DbContext fills in each public DbSet property that has a setter when the context is
        /// constructed, so none of these need assigning. They are virtual, so a derived class or a
        /// test double can put its own sets in their place. A set sends no query until it is
        /// enumerated or a LINQ query over it executes.
        /// </summary>
        public virtual DbSet<Account> Accounts { get; set; }
        public virtual DbSet<AccountDetail> AccountDetails { get; set; }
        public virtual DbSet<AccountProperty> AccountProperties { get; set; }
        /// <summary>
        /// Property names in this first group add a plural ending to the entity type name, so
        /// AccountReceivableAllocated is reached as AccountReceivableAllocateds and
        /// AccountReceivableTran as AccountReceivableTrans.
        /// </summary>
        public virtual DbSet<AccountReceivableAllocated> AccountReceivableAllocateds { get; set; }
        public virtual DbSet<AccountReceivableTran> AccountReceivableTrans { get; set; }
        public virtual DbSet<AccountSaleDetail> AccountSaleDetails { get; set; }
        public virtual DbSet<AccountUsingDetail> AccountUsingDetails { get; set; }
        public virtual DbSet<ActivityLog> ActivityLogs { get; set; }
        public virtual DbSet<ActivitySyncLog> ActivitySyncLogs { get; set; }
        /// <summary>
        /// Bookings, BookingDetails, BookingDetailSeats and BookingPayments are separate sets;
        /// loading a Booking from one does not load rows from the others unless the query asks for
        /// them.
        /// </summary>
        public virtual DbSet<Booking> Bookings { get; set; }
        public virtual DbSet<BookingCustomer> BookingCustomers { get; set; }
        public virtual DbSet<BookingDetail> BookingDetails { get; set; }
        public virtual DbSet<BookingDetailSeat> BookingDetailSeats { get; set; }
        public virtual DbSet<BookingPayment> BookingPayments { get; set; }
        public virtual DbSet<CardExtension> CardExtensions { get; set; }
        public virtual DbSet<Customer> Customers { get; set; }
        public virtual DbSet<FreeOfChargeUsing> FreeOfChargeUsings { get; set; }
        public virtual DbSet<InvLastTransferFromACM> InvLastTransferFromACMs { get; set; }
        /// <summary>
        /// Invoices and the InvoiceByPaymentType sets here are the tables that the SP_Invoice_Save
        /// and SP_InvoiceByPaymentType_Save wrappers below also write through procedure calls. Rows
        /// changed that way are not seen by entities already tracked by this context until those
        /// entities are reloaded.
        /// </summary>
        public virtual DbSet<Invoice> Invoices { get; set; }
        public virtual DbSet<InvoiceByPaymentType> InvoiceByPaymentTypes { get; set; }
        public virtual DbSet<InvoiceByPaymentTypeDetail> InvoiceByPaymentTypeDetails { get; set; }
        public virtual DbSet<InvTransferFromACM> InvTransferFromACMs { get; set; }
        public virtual DbSet<InvVoucher> InvVouchers { get; set; }
        public virtual DbSet<InvVoucherDetail> InvVoucherDetails { get; set; }
        /// <summary>
        /// From here to m_ZoneType the property names repeat the entity type names unchanged, the
        /// m_ prefix and any _i18n suffix included, so code refers to m_Site rather than a
        /// pluralized form.
        /// </summary>
        public virtual DbSet<m_AccountReceivable> m_AccountReceivable { get; set; }
        public virtual DbSet<m_AccountReceivableApprove> m_AccountReceivableApprove { get; set; }
        public virtual DbSet<m_AccountType> m_AccountType { get; set; }
        public virtual DbSet<m_AppSettings> m_AppSettings { get; set; }
        public virtual DbSet<m_BankAccount> m_BankAccount { get; set; }
        public virtual DbSet<m_Camera> m_Camera { get; set; }
        public virtual DbSet<m_CancellationRule> m_CancellationRule { get; set; }
        public virtual DbSet<m_Card> m_Card { get; set; }
        public virtual DbSet<m_CardReader> m_CardReader { get; set; }
        public virtual DbSet<m_Channel> m_Channel { get; set; }
        public virtual DbSet<m_City> m_City { get; set; }
        /// <summary>
        /// Sets ending in _i18n are tables of their own, distinct from the set with the same stem;
        /// a query over m_City returns no m_City_i18n rows unless the query joins or includes them.
        /// </summary>
        public virtual DbSet<m_City_i18n> m_City_i18n { get; set; }
        public virtual DbSet<m_Computer> m_Computer { get; set; }
        public virtual DbSet<m_ComputerShowImage> m_ComputerShowImage { get; set; }
        public virtual DbSet<m_ComputerType> m_ComputerType { get; set; }
        public virtual DbSet<m_ConfigComputerCamera> m_ConfigComputerCamera { get; set; }
        public virtual DbSet<m_ConfigComputerCardReader> m_ConfigComputerCardReader { get; set; }
        public virtual DbSet<m_ConfigServiceCamera> m_ConfigServiceCamera { get; set; }
        public virtual DbSet<m_ConfigServiceZone> m_ConfigServiceZone { get; set; }
        public virtual DbSet<m_ConfigServiceZoneByComputer> m_ConfigServiceZoneByComputer { get; set; }
        public virtual DbSet<m_Currency> m_Currency { get; set; }
        public virtual DbSet<m_Currency_i18n> m_Currency_i18n { get; set; }
        public virtual DbSet<m_Department> m_Department { get; set; }
        public virtual DbSet<m_DepositRule> m_DepositRule { get; set; }
        public virtual DbSet<m_District> m_District { get; set; }
        public virtual DbSet<m_District_i18n> m_District_i18n { get; set; }
        public virtual DbSet<m_EmailTemplate> m_EmailTemplate { get; set; }
        public virtual DbSet<m_EmailTemplate_i18n> m_EmailTemplate_i18n { get; set; }
        public virtual DbSet<m_Employee> m_Employee { get; set; }
        public virtual DbSet<m_EmployeeGroup> m_EmployeeGroup { get; set; }
        public virtual DbSet<m_EmployeeMealShift> m_EmployeeMealShift { get; set; }
        public virtual DbSet<m_EmployeeType> m_EmployeeType { get; set; }
        public virtual DbSet<m_EmployeeZone> m_EmployeeZone { get; set; }
        public virtual DbSet<m_ExchangeRate> m_ExchangeRate { get; set; }
        public virtual DbSet<m_FileManager> m_FileManager { get; set; }
        public virtual DbSet<m_FreeOfCharge> m_FreeOfCharge { get; set; }
        public virtual DbSet<m_FreeOfChargeService> m_FreeOfChargeService { get; set; }
        public virtual DbSet<m_InvStore> m_InvStore { get; set; }
        public virtual DbSet<m_Language> m_Language { get; set; }
        public virtual DbSet<m_MealShift> m_MealShift { get; set; }
        public virtual DbSet<m_Member> m_Member { get; set; }
        public virtual DbSet<m_Message> m_Message { get; set; }
        public virtual DbSet<m_Nationality> m_Nationality { get; set; }
        public virtual DbSet<m_Nationality_i18n> m_Nationality_i18n { get; set; }
        public virtual DbSet<m_PaymentGateway> m_PaymentGateway { get; set; }
        public virtual DbSet<m_PaymentGateway_i18n> m_PaymentGateway_i18n { get; set; }
        public virtual DbSet<m_PaymentParameter> m_PaymentParameter { get; set; }
        public virtual DbSet<m_PaymentSetting> m_PaymentSetting { get; set; }
        public virtual DbSet<m_PermissionGroup> m_PermissionGroup { get; set; }
        public virtual DbSet<m_PermissionGroupRole> m_PermissionGroupRole { get; set; }
        /// <summary>
        /// The m_Permission sets are plain sets like the rest; the context applies no permission
        /// rule itself, and only rows loaded through a query are checked by the code that reads
        /// them.
        /// </summary>
        public virtual DbSet<m_PermissionLog> m_PermissionLog { get; set; }
        public virtual DbSet<m_PermissionLogin> m_PermissionLogin { get; set; }
        public virtual DbSet<m_PermissionLoginGroup> m_PermissionLoginGroup { get; set; }
        public virtual DbSet<m_PermissionLoginSite> m_PermissionLoginSite { get; set; }
        public virtual DbSet<m_PermissionLogModule> m_PermissionLogModule { get; set; }
        public virtual DbSet<m_PermissionMenu> m_PermissionMenu { get; set; }
        public virtual DbSet<m_PermissionRole> m_PermissionRole { get; set; }
        public virtual DbSet<m_Position> m_Position { get; set; }
        public virtual DbSet<m_Profile> m_Profile { get; set; }
        public virtual DbSet<m_ProfileCancellationRule> m_ProfileCancellationRule { get; set; }
        public virtual DbSet<m_ProfileDepositRule> m_ProfileDepositRule { get; set; }
        public virtual DbSet<m_ProfileLevel> m_ProfileLevel { get; set; }
        public virtual DbSet<m_ProfilePaymentMethod> m_ProfilePaymentMethod { get; set; }
        public virtual DbSet<m_Promotion> m_Promotion { get; set; }
        public virtual DbSet<m_Promotion_i18n> m_Promotion_i18n { get; set; }
        public virtual DbSet<m_PromotionLink> m_PromotionLink { get; set; }
        public virtual DbSet<m_PromotionLinkProfile> m_PromotionLinkProfile { get; set; }
        public virtual DbSet<m_Reason> m_Reason { get; set; }
        public virtual DbSet<m_Region> m_Region { get; set; }
        public virtual DbSet<m_Region_i18n> m_Region_i18n { get; set; }
        public virtual DbSet<m_SaleInCharge> m_SaleInCharge { get; set; }
        public virtual DbSet<m_Seat> m_Seat { get; set; }
        public virtual DbSet<m_Service> m_Service { get; set; }
        public virtual DbSet<m_Service_i18n> m_Service_i18n { get; set; }
        public virtual DbSet<m_ServiceAllocated> m_ServiceAllocated { get; set; }
        public virtual DbSet<m_ServiceGenerate> m_ServiceGenerate { get; set; }
        public virtual DbSet<m_ServiceGroup> m_ServiceGroup { get; set; }
        public virtual DbSet<m_ServiceGroup_i18n> m_ServiceGroup_i18n { get; set; }
        public virtual DbSet<m_ServicePackage> m_ServicePackage { get; set; }
        public virtual DbSet<m_ServiceQuantityDaily> m_ServiceQuantityDaily { get; set; }
        public virtual DbSet<m_ServiceRate> m_ServiceRate { get; set; }
        public virtual DbSet<m_ServiceRate_i18n> m_ServiceRate_i18n { get; set; }
        public virtual DbSet<m_ServiceRateDaily> m_ServiceRateDaily { get; set; }
        public virtual DbSet<m_ServiceSubGroup> m_ServiceSubGroup { get; set; }
        public virtual DbSet<m_ServiceSubGroup_i18n> m_ServiceSubGroup_i18n { get; set; }
        public virtual DbSet<m_Site> m_Site { get; set; }
        public virtual DbSet<m_Site_i18n> m_Site_i18n { get; set; }
        public virtual DbSet<m_SiteSetting> m_SiteSetting { get; set; }
        public virtual DbSet<m_SiteSetting_i18n> m_SiteSetting_i18n { get; set; }
        public virtual DbSet<m_SiteSettingGateway> m_SiteSettingGateway { get; set; }
        /// <summary>
        /// m_SyncActivityLastLog, m_SyncActivityLog and m_SyncActivityLogDetail are written to
        /// independently; SaveChanges commits all pending changes across them in one call, so a
        /// caller can add header and detail rows together and save once.
        /// </summary>
        public virtual DbSet<m_SyncActivityLastLog> m_SyncActivityLastLog { get; set; }
        public virtual DbSet<m_SyncActivityLog> m_SyncActivityLog { get; set; }
        public virtual DbSet<m_SyncActivityLogDetail> m_SyncActivityLogDetail { get; set; }
        public virtual DbSet<m_SyncByTable> m_SyncByTable { get; set; }
        public virtual DbSet<m_SyncByTableRef> m_SyncByTableRef { get; set; }
        public virtual DbSet<m_SystemConfig> m_SystemConfig { get; set; }
        public virtual DbSet<m_SystemInfo> m_SystemInfo { get; set; }
        public virtual DbSet<m_Voucher> m_Voucher { get; set; }
        public virtual DbSet<m_VoucherDetail> m_VoucherDetail { get; set; }
        public virtual DbSet<m_Ward> m_Ward { get; set; }
        public virtual DbSet<m_Ward_i18n> m_Ward_i18n { get; set; }
        public virtual DbSet<m_Zone> m_Zone { get; set; }
        public virtual DbSet<m_Zone_i18n> m_Zone_i18n { get; set; }
        public virtual DbSet<m_ZoneType> m_ZoneType { get; set; }
        /// <summary>
        /// Pluralized names resume here, so MealChangeHistory is reached as MealChangeHistories and
        /// Schema, further down, as Schemata.
        /// </summary>
        public virtual DbSet<MealChangeHistory> MealChangeHistories { get; set; }
        public virtual DbSet<MealDailyUsing> MealDailyUsings { get; set; }
        public virtual DbSet<SendEmailTask> SendEmailTasks { get; set; }
        public virtual DbSet<Session> Sessions { get; set; }
        /// <summary>
        /// TIS_TCP_SERVER_LOG keeps its type name unchanged, like the m_ sets. The spTCP procedures
        /// below read and write TCP log data through procedure calls rather than through this set.
        /// </summary>
        public virtual DbSet<TIS_TCP_SERVER_LOG> TIS_TCP_SERVER_LOG { get; set; }
        /// <summary>
        /// Inside this namespace a bare Version names a type of WebsiteProject.Models if one is
        /// declared there, ahead of System.Version brought in by the using directive, because a
        /// namespace's own members are searched before its using directives.
        /// </summary>
        public virtual DbSet<Version> Versions { get; set; }
        /// <summary>
        /// The sets from AggregatedCounters to States share this context with the booking tables,
        /// so one SaveChanges can commit changes to both groups in the same transaction.
        /// </summary>
        public virtual DbSet<AggregatedCounter> AggregatedCounters { get; set; }
        public virtual DbSet<Counter> Counters { get; set; }
        public virtual DbSet<Hash> Hashes { get; set; }
        public virtual DbSet<Job> Jobs { get; set; }
        public virtual DbSet<JobParameter> JobParameters { get; set; }
        public virtual DbSet<JobQueue> JobQueues { get; set; }
        public virtual DbSet<List> Lists { get; set; }
        public virtual DbSet<Schema> Schemata { get; set; }
        public virtual DbSet<Server> Servers { get; set; }
        /// <summary>
        /// In DbSet&lt;Set&gt; the type argument names the entity type Set, not the Set(string)
        /// method declared above, because a type argument position only looks up types. The
        /// property itself is Sets.
        /// </summary>
        public virtual DbSet<Set> Sets { get; set; }
        public virtual DbSet<State> States { get; set; }
        /// <summary>
        /// BookingLocks appears after the other sets but is discovered and filled in at
        /// construction like all of them; order here has no effect on mapping.
        /// </summary>
        public virtual DbSet<BookingLock> BookingLocks { get; set; }
    
        /// <summary>
        /// Runs dws_SearchFK and returns the int from non-generic ExecuteFunction, which is the row
        /// count the server reports, not a result set. Any rows the procedure selects are not
        /// handed back through this method. When the procedure suppresses row counts, the server
        /// reports -1.
        /// </summary>
        public virtual int dws_SearchFK(string table, Nullable<int> lvl, string parentTable, Nullable<bool> debug)
        {
            // The pattern used for every parameter in this class: a present value becomes
            // ObjectParameter(name, value), while null becomes ObjectParameter(name,
            // typeof(string)), whose Value stays null. The database then sees NULL but EF still
            // knows the type. For example table = null sends table as a NULL string instead of
            // leaving the parameter out.
            var tableParameter = table != null ?
                new ObjectParameter("table", table) :
                new ObjectParameter("table", typeof(string));
    
            // A Nullable<int> is tested with HasValue: lvl = 3 is sent as 3 and lvl = null as a
            // typed NULL int. Because a parameter is always sent, even as NULL, a default declared
            // on the procedure for that parameter does not take effect.
            var lvlParameter = lvl.HasValue ?
                new ObjectParameter("lvl", lvl) :
                new ObjectParameter("lvl", typeof(int));
    
            // The string "ParentTable" is the name EF sends, with a capital P, unlike the C#
            // argument parentTable. It is this string, not the argument name, that must match the
            // function import.
            var parentTableParameter = parentTable != null ?
                new ObjectParameter("ParentTable", parentTable) :
                new ObjectParameter("ParentTable", typeof(string));
    
            var debugParameter = debug.HasValue ?
                new ObjectParameter("debug", debug) :
                new ObjectParameter("debug", typeof(bool));
    
            // IObjectContextAdapter exposes the ObjectContext that DbContext wraps.
            // ExecuteFunction looks up "dws_SearchFK" among the model's function imports and runs
            // it at once, so a name that is not in the model fails here at call time.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("dws_SearchFK", tableParameter, lvlParameter, parentTableParameter, debugParameter);
        }
    
        /// <summary>
        /// Returns typed rows as ObjectResult, which reads from an open data reader and can be
        /// enumerated only once. Call ToList before iterating twice or before the context is
        /// disposed.
        /// </summary>
        public virtual ObjectResult<GetMenuPathFromId_Result> GetMenuPathFromId(Nullable<System.Guid> iD)
        {
            // A null iD sends a NULL Guid; what comes back for that input is decided in the
            // database, and an empty sequence is a possible answer.
            var iDParameter = iD.HasValue ?
                new ObjectParameter("ID", iD) :
                new ObjectParameter("ID", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetMenuPathFromId_Result>("GetMenuPathFromId", iDParameter);
        }
    
        /// <summary>
        /// Wraps a paged booking listing with eleven arguments, all nullable and each sent as NULL
        /// when omitted, so whether NULL means "no filter" for a column is decided by the
        /// procedure. Paging values go through as given: LIMIT 20 with PAGE 3 arrives as 20 and 3,
        /// and no bounds check or zero check happens here.
        /// </summary>
        public virtual ObjectResult<prc_Booking_List_Pos_Result> prc_Booking_List_Pos(Nullable<int> lIMIT, Nullable<int> pAGE, string tYPE, string bOOKINGSTATUS, string bOOKINGCODE, Nullable<System.DateTime> sTARTDATE, Nullable<System.DateTime> eNDDATE, string cHANNEL, string aCCOUNTCODE, string kEYWORD, Nullable<System.Guid> sITEID)
        {
            // Parameter names here are upper case, LIMIT, PAGE, TYPE and so on, while the C#
            // arguments start lower case; only the quoted strings reach the database.
            var lIMITParameter = lIMIT.HasValue ?
                new ObjectParameter("LIMIT", lIMIT) :
                new ObjectParameter("LIMIT", typeof(int));
    
            var pAGEParameter = pAGE.HasValue ?
                new ObjectParameter("PAGE", pAGE) :
                new ObjectParameter("PAGE", typeof(int));
    
            var tYPEParameter = tYPE != null ?
                new ObjectParameter("TYPE", tYPE) :
                new ObjectParameter("TYPE", typeof(string));
    
            var bOOKINGSTATUSParameter = bOOKINGSTATUS != null ?
                new ObjectParameter("BOOKINGSTATUS", bOOKINGSTATUS) :
                new ObjectParameter("BOOKINGSTATUS", typeof(string));
    
            var bOOKINGCODEParameter = bOOKINGCODE != null ?
                new ObjectParameter("BOOKINGCODE", bOOKINGCODE) :
                new ObjectParameter("BOOKINGCODE", typeof(string));
    
            // STARTDATE and ENDDATE go as full DateTime values including time of day. Nothing here
            // truncates them, so a caller wanting whole days sets the times itself, e.g. an
            // ENDDATE at 00:00 sends midnight, not the end of that day.
            var sTARTDATEParameter = sTARTDATE.HasValue ?
                new ObjectParameter("STARTDATE", sTARTDATE) :
                new ObjectParameter("STARTDATE", typeof(System.DateTime));
    
            var eNDDATEParameter = eNDDATE.HasValue ?
                new ObjectParameter("ENDDATE", eNDDATE) :
                new ObjectParameter("ENDDATE", typeof(System.DateTime));
    
            var cHANNELParameter = cHANNEL != null ?
                new ObjectParameter("CHANNEL", cHANNEL) :
                new ObjectParameter("CHANNEL", typeof(string));
    
            var aCCOUNTCODEParameter = aCCOUNTCODE != null ?
                new ObjectParameter("ACCOUNTCODE", aCCOUNTCODE) :
                new ObjectParameter("ACCOUNTCODE", typeof(string));
    
            // KEYWORD is sent as a value parameter exactly as given, with no trimming; an empty
            // string is sent as an empty string, only null becomes NULL.
            var kEYWORDParameter = kEYWORD != null ?
                new ObjectParameter("KEYWORD", kEYWORD) :
                new ObjectParameter("KEYWORD", typeof(string));
    
            // SITEID is a Guid, while some other wrappers filter sites by a string site code;
            // callers pass whichever form each procedure declares.
            var sITEIDParameter = sITEID.HasValue ?
                new ObjectParameter("SITEID", sITEID) :
                new ObjectParameter("SITEID", typeof(System.Guid));
    
            // Rows are materialized as prc_Booking_List_Pos_Result objects, by the result mapping
            // declared for this function import.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<prc_Booking_List_Pos_Result>("prc_Booking_List_Pos", lIMITParameter, pAGEParameter, tYPEParameter, bOOKINGSTATUSParameter, bOOKINGCODEParameter, sTARTDATEParameter, eNDDATEParameter, cHANNELParameter, aCCOUNTCODEParameter, kEYWORDParameter, sITEIDParameter);
        }
    
        /// <summary>
        /// Returns an int from non-generic ExecuteFunction, the server-reported row count, so rows
        /// selected by the procedure are not returned through this method. SITEID, CHECKINDATE,
        /// CHANNEL and PROFILEID are all forwarded as given or as typed NULLs.
        /// </summary>
        public virtual int prc_Get_All_Rate(Nullable<System.Guid> sITEID, Nullable<System.DateTime> cHECKINDATE, string cHANNEL, Nullable<System.Guid> pROFILEID)
        {
            var sITEIDParameter = sITEID.HasValue ?
                new ObjectParameter("SITEID", sITEID) :
                new ObjectParameter("SITEID", typeof(System.Guid));
    
            // CHECKINDATE carries its time of day along; a value at 14:30 is sent as 14:30 and any
            // truncation to a date is up to the procedure.
            var cHECKINDATEParameter = cHECKINDATE.HasValue ?
                new ObjectParameter("CHECKINDATE", cHECKINDATE) :
                new ObjectParameter("CHECKINDATE", typeof(System.DateTime));
    
            var cHANNELParameter = cHANNEL != null ?
                new ObjectParameter("CHANNEL", cHANNEL) :
                new ObjectParameter("CHANNEL", typeof(string));
    
            var pROFILEIDParameter = pROFILEID.HasValue ?
                new ObjectParameter("PROFILEID", pROFILEID) :
                new ObjectParameter("PROFILEID", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("prc_Get_All_Rate", sITEIDParameter, cHECKINDATEParameter, cHANNELParameter, pROFILEIDParameter);
        }
    
        /// <summary>
        /// Takes the same four arguments as prc_Get_All_Rate plus COMPANYID and calls its own
        /// function import, prc_Get_All_Rate_Pos. The int result is again a row count, not data.
        /// </summary>
        public virtual int prc_Get_All_Rate_Pos(Nullable<System.Guid> sITEID, Nullable<System.DateTime> cHECKINDATE, string cHANNEL, Nullable<System.Guid> pROFILEID, Nullable<System.Guid> cOMPANYID)
        {
            var sITEIDParameter = sITEID.HasValue ?
                new ObjectParameter("SITEID", sITEID) :
                new ObjectParameter("SITEID", typeof(System.Guid));
    
            var cHECKINDATEParameter = cHECKINDATE.HasValue ?
                new ObjectParameter("CHECKINDATE", cHECKINDATE) :
                new ObjectParameter("CHECKINDATE", typeof(System.DateTime));
    
            var cHANNELParameter = cHANNEL != null ?
                new ObjectParameter("CHANNEL", cHANNEL) :
                new ObjectParameter("CHANNEL", typeof(string));
    
            var pROFILEIDParameter = pROFILEID.HasValue ?
                new ObjectParameter("PROFILEID", pROFILEID) :
                new ObjectParameter("PROFILEID", typeof(System.Guid));
    
            // COMPANYID follows the Guid pattern: a missing value becomes a typed NULL Guid, which
            // differs from passing Guid.Empty, an all-zero value that is sent as a real value.
            var cOMPANYIDParameter = cOMPANYID.HasValue ?
                new ObjectParameter("COMPANYID", cOMPANYID) :
                new ObjectParameter("COMPANYID", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("prc_Get_All_Rate_Pos", sITEIDParameter, cHECKINDATEParameter, cHANNELParameter, pROFILEIDParameter, cOMPANYIDParameter);
        }
    
        /// <summary>
        /// Takes no arguments, so the procedure alone decides which rows the report covers; any
        /// filtering by the caller happens after enumeration, with every row already pulled into
        /// memory.
        /// </summary>
        public virtual ObjectResult<prc_Report_Session_Revenue_Result> prc_Report_Session_Revenue()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<prc_Report_Session_Revenue_Result>("prc_Report_Session_Revenue");
        }
    
        /// <summary>
        /// Runs a report with seven filters and returns typed rows. ProfileCode, ProfileName and
        /// TaxNo are text, the dates are full DateTime values, and siteId is a Guid; each is sent
        /// as a typed NULL when missing.
        /// </summary>
        public virtual ObjectResult<Rpt_Booking_Summary_Revenue_B2B_Result> Rpt_Booking_Summary_Revenue_B2B(string profileCode, string profileName, string taxNo, string bookingStatus, Nullable<System.DateTime> startDate, Nullable<System.DateTime> endDate, Nullable<System.Guid> siteId)
        {
            var profileCodeParameter = profileCode != null ?
                new ObjectParameter("ProfileCode", profileCode) :
                new ObjectParameter("ProfileCode", typeof(string));
    
            var profileNameParameter = profileName != null ?
                new ObjectParameter("ProfileName", profileName) :
                new ObjectParameter("ProfileName", typeof(string));
    
            var taxNoParameter = taxNo != null ?
                new ObjectParameter("TaxNo", taxNo) :
                new ObjectParameter("TaxNo", typeof(string));
    
            // The parameter name "bookingStatus" keeps a lower-case b while ProfileCode,
            // ProfileName and TaxNo start upper case; each string must stay as the function import
            // declares it.
            var bookingStatusParameter = bookingStatus != null ?
                new ObjectParameter("bookingStatus", bookingStatus) :
                new ObjectParameter("bookingStatus", typeof(string));
    
            var startDateParameter = startDate.HasValue ?
                new ObjectParameter("startDate", startDate) :
                new ObjectParameter("startDate", typeof(System.DateTime));
    
            var endDateParameter = endDate.HasValue ?
                new ObjectParameter("endDate", endDate) :
                new ObjectParameter("endDate", typeof(System.DateTime));
    
            var siteIdParameter = siteId.HasValue ?
                new ObjectParameter("siteId", siteId) :
                new ObjectParameter("siteId", typeof(System.Guid));
    
            // The result is an ObjectResult over an open reader, so materialize it before
            // disposing this context or enumerating it a second time.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Rpt_Booking_Summary_Revenue_B2B_Result>("Rpt_Booking_Summary_Revenue_B2B", profileCodeParameter, profileNameParameter, taxNoParameter, bookingStatusParameter, startDateParameter, endDateParameter, siteIdParameter);
        }
    
        /// <summary>
        /// Wraps a report whose parameter names carry a P_ prefix. p_CASHIER and p_SITECODE are
        /// text filters and the dates are full DateTime values, each sent as NULL when missing.
        /// </summary>
        public virtual ObjectResult<rpt_rev_by_session_Result> rpt_rev_by_session(Nullable<System.DateTime> p_FROMDATE, Nullable<System.DateTime> p_TODATE, string p_CASHIER, string p_SITECODE)
        {
            var p_FROMDATEParameter = p_FROMDATE.HasValue ?
                new ObjectParameter("P_FROMDATE", p_FROMDATE) :
                new ObjectParameter("P_FROMDATE", typeof(System.DateTime));
    
            var p_TODATEParameter = p_TODATE.HasValue ?
                new ObjectParameter("P_TODATE", p_TODATE) :
                new ObjectParameter("P_TODATE", typeof(System.DateTime));
    
            var p_CASHIERParameter = p_CASHIER != null ?
                new ObjectParameter("P_CASHIER", p_CASHIER) :
                new ObjectParameter("P_CASHIER", typeof(string));
    
            var p_SITECODEParameter = p_SITECODE != null ?
                new ObjectParameter("P_SITECODE", p_SITECODE) :
                new ObjectParameter("P_SITECODE", typeof(string));
    
            // Rows arrive as rpt_rev_by_session_Result objects, read once from the reader as they
            // are enumerated.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<rpt_rev_by_session_Result>("rpt_rev_by_session", p_FROMDATEParameter, p_TODATEParameter, p_CASHIERParameter, p_SITECODEParameter);
        }
    
        /// <summary>
        /// Runs SP_Account_Cancel for an account code and a service package id. The int returned is
        /// the server's row count, so it tells a caller how many rows changed only if the procedure
        /// reports counts.
        /// </summary>
        public virtual int SP_Account_Cancel(string accountCode, Nullable<System.Guid> servicePackageId)
        {
            var accountCodeParameter = accountCode != null ?
                new ObjectParameter("accountCode", accountCode) :
                new ObjectParameter("accountCode", typeof(string));
    
            // A null servicePackageId is sent as a NULL Guid rather than left out, so the
            // procedure always receives both parameters.
            var servicePackageIdParameter = servicePackageId.HasValue ?
                new ObjectParameter("servicePackageId", servicePackageId) :
                new ObjectParameter("servicePackageId", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Account_Cancel", accountCodeParameter, servicePackageIdParameter);
        }
    
        /// <summary>
        /// Forwards sixteen values in one call and returns the server row count. No value is
        /// checked against another here, such as the two dates or the two money fields, so any such
        /// rule lives in the procedure or the caller.
        /// </summary>
        public virtual int SP_Account_Save(string accountCode, Nullable<System.Guid> bookingDetailID, string cardID, Nullable<System.Guid> serviceID, Nullable<System.DateTime> issuedDate, Nullable<bool> isMasterCode, Nullable<System.DateTime> expirationDate, Nullable<decimal> totalMoney, string status, Nullable<System.Guid> employeeID, Nullable<System.Guid> memberID, Nullable<System.Guid> bookingID, Nullable<decimal> balance, Nullable<int> printCount, string siteCode, string createdBy)
        {
            var accountCodeParameter = accountCode != null ?
                new ObjectParameter("accountCode", accountCode) :
                new ObjectParameter("accountCode", typeof(string));
    
            var bookingDetailIDParameter = bookingDetailID.HasValue ?
                new ObjectParameter("bookingDetailID", bookingDetailID) :
                new ObjectParameter("bookingDetailID", typeof(System.Guid));
    
            var cardIDParameter = cardID != null ?
                new ObjectParameter("cardID", cardID) :
                new ObjectParameter("cardID", typeof(string));
    
            var serviceIDParameter = serviceID.HasValue ?
                new ObjectParameter("serviceID", serviceID) :
                new ObjectParameter("serviceID", typeof(System.Guid));
    
            var issuedDateParameter = issuedDate.HasValue ?
                new ObjectParameter("issuedDate", issuedDate) :
                new ObjectParameter("issuedDate", typeof(System.DateTime));
    
            // isMasterCode is a Nullable<bool>, so there are three distinct inputs, true, false
            // and NULL, and the procedure receives exactly the one given.
            var isMasterCodeParameter = isMasterCode.HasValue ?
                new ObjectParameter("isMasterCode", isMasterCode) :
                new ObjectParameter("isMasterCode", typeof(bool));
    
            var expirationDateParameter = expirationDate.HasValue ?
                new ObjectParameter("expirationDate", expirationDate) :
                new ObjectParameter("expirationDate", typeof(System.DateTime));
    
            // totalMoney and balance are decimals; null sends a typed NULL decimal, which is not
            // the same as sending 0, so callers that mean zero pass 0m.
            var totalMoneyParameter = totalMoney.HasValue ?
                new ObjectParameter("totalMoney", totalMoney) :
                new ObjectParameter("totalMoney", typeof(decimal));
    
            var statusParameter = status != null ?
                new ObjectParameter("status", status) :
                new ObjectParameter("status", typeof(string));
    
            var employeeIDParameter = employeeID.HasValue ?
                new ObjectParameter("employeeID", employeeID) :
                new ObjectParameter("employeeID", typeof(System.Guid));
    
            var memberIDParameter = memberID.HasValue ?
                new ObjectParameter("memberID", memberID) :
                new ObjectParameter("memberID", typeof(System.Guid));
    
            var bookingIDParameter = bookingID.HasValue ?
                new ObjectParameter("bookingID", bookingID) :
                new ObjectParameter("bookingID", typeof(System.Guid));
    
            var balanceParameter = balance.HasValue ?
                new ObjectParameter("balance", balance) :
                new ObjectParameter("balance", typeof(decimal));
    
            // printCount is forwarded as given, so incrementing it for a reprint, e.g. from 1 to
            // 2, is the caller's job before calling.
            var printCountParameter = printCount.HasValue ?
                new ObjectParameter("printCount", printCount) :
                new ObjectParameter("printCount", typeof(int));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("siteCode", siteCode) :
                new ObjectParameter("siteCode", typeof(string));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("createdBy", createdBy) :
                new ObjectParameter("createdBy", typeof(string));
    
            // Arguments go to ExecuteFunction in the same order as the method signature, each
            // under its own quoted name.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Account_Save", accountCodeParameter, bookingDetailIDParameter, cardIDParameter, serviceIDParameter, issuedDateParameter, isMasterCodeParameter, expirationDateParameter, totalMoneyParameter, statusParameter, employeeIDParameter, memberIDParameter, bookingIDParameter, balanceParameter, printCountParameter, siteCodeParameter, createdByParameter);
        }
    
        /// <summary>
        /// Runs sp_alterdiagram with a name, owner id, version and raw definition bytes, returning
        /// the server row count.
        /// </summary>
        public virtual int sp_alterdiagram(string diagramname, Nullable<int> owner_id, Nullable<int> version, byte[] definition)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            var versionParameter = version.HasValue ?
                new ObjectParameter("version", version) :
                new ObjectParameter("version", typeof(int));
    
            // Arrays are reference types, so the test is != null rather than HasValue; a null
            // byte[] becomes a typed NULL binary parameter, while an empty array is sent as zero
            // bytes.
            var definitionParameter = definition != null ?
                new ObjectParameter("definition", definition) :
                new ObjectParameter("definition", typeof(byte[]));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_alterdiagram", diagramnameParameter, owner_idParameter, versionParameter, definitionParameter);
        }
    
        /// <summary>
        /// Even a lookup by a single code comes back as a sequence; callers take one row with
        /// FirstOrDefault or similar and get null, not an exception, when the procedure selects
        /// nothing.
        /// </summary>
        public virtual ObjectResult<SP_Booking_GetByCode_Result> SP_Booking_GetByCode(string bookingCode)
        {
            var bookingCodeParameter = bookingCode != null ?
                new ObjectParameter("bookingCode", bookingCode) :
                new ObjectParameter("bookingCode", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Booking_GetByCode_Result>("SP_Booking_GetByCode", bookingCodeParameter);
        }
    
        /// <summary>
        /// Forwards fourteen booking values and returns the server row count. Whether a given
        /// bookingId leads to an insert or an update is decided by the procedure; this method only
        /// passes values through.
        /// </summary>
        public virtual int SP_Booking_Save(Nullable<System.Guid> bookingId, string bookingStatus, string bookingCode, string groupNo, Nullable<System.DateTime> checkinDate, string currencyCode, string channel, string notes, Nullable<System.Guid> memberID, Nullable<System.Guid> siteId, Nullable<System.Guid> sessionID, Nullable<decimal> totalAmount, Nullable<System.Guid> profileID, string createdBy)
        {
            // A null bookingId is sent as a NULL Guid; this method never creates an id, so a
            // caller that needs one supplies it, e.g. from Guid.NewGuid().
            var bookingIdParameter = bookingId.HasValue ?
                new ObjectParameter("bookingId", bookingId) :
                new ObjectParameter("bookingId", typeof(System.Guid));
    
            var bookingStatusParameter = bookingStatus != null ?
                new ObjectParameter("bookingStatus", bookingStatus) :
                new ObjectParameter("bookingStatus", typeof(string));
    
            var bookingCodeParameter = bookingCode != null ?
                new ObjectParameter("bookingCode", bookingCode) :
                new ObjectParameter("bookingCode", typeof(string));
    
            var groupNoParameter = groupNo != null ?
                new ObjectParameter("groupNo", groupNo) :
                new ObjectParameter("groupNo", typeof(string));
    
            var checkinDateParameter = checkinDate.HasValue ?
                new ObjectParameter("checkinDate", checkinDate) :
                new ObjectParameter("checkinDate", typeof(System.DateTime));
    
            var currencyCodeParameter = currencyCode != null ?
                new ObjectParameter("currencyCode", currencyCode) :
                new ObjectParameter("currencyCode", typeof(string));
    
            var channelParameter = channel != null ?
                new ObjectParameter("channel", channel) :
                new ObjectParameter("channel", typeof(string));
    
            // An empty notes string is sent as an empty string, not as NULL; only a null reference
            // becomes NULL.
            var notesParameter = notes != null ?
                new ObjectParameter("notes", notes) :
                new ObjectParameter("notes", typeof(string));
    
            var memberIDParameter = memberID.HasValue ?
                new ObjectParameter("memberID", memberID) :
                new ObjectParameter("memberID", typeof(System.Guid));
    
            var siteIdParameter = siteId.HasValue ?
                new ObjectParameter("siteId", siteId) :
                new ObjectParameter("siteId", typeof(System.Guid));
    
            var sessionIDParameter = sessionID.HasValue ?
                new ObjectParameter("sessionID", sessionID) :
                new ObjectParameter("sessionID", typeof(System.Guid));
    
            // totalAmount is not derived here from any detail rows; the caller computes it and
            // this method forwards the number unchanged.
            var totalAmountParameter = totalAmount.HasValue ?
                new ObjectParameter("totalAmount", totalAmount) :
                new ObjectParameter("totalAmount", typeof(decimal));
    
            var profileIDParameter = profileID.HasValue ?
                new ObjectParameter("profileID", profileID) :
                new ObjectParameter("profileID", typeof(System.Guid));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("createdBy", createdBy) :
                new ObjectParameter("createdBy", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Booking_Save", bookingIdParameter, bookingStatusParameter, bookingCodeParameter, groupNoParameter, checkinDateParameter, currencyCodeParameter, channelParameter, notesParameter, memberIDParameter, siteIdParameter, sessionIDParameter, totalAmountParameter, profileIDParameter, createdByParameter);
        }
    
        /// <summary>
        /// Takes only the two ids. Calling it twice with the same pair sends the same request
        /// twice, and whether that adds a duplicate row depends on the procedure and the table's
        /// constraints.
        /// </summary>
        public virtual int SP_BookingCustomer_Save(Nullable<System.Guid> bookingID, Nullable<System.Guid> customerID)
        {
            var bookingIDParameter = bookingID.HasValue ?
                new ObjectParameter("bookingID", bookingID) :
                new ObjectParameter("bookingID", typeof(System.Guid));
    
            var customerIDParameter = customerID.HasValue ?
                new ObjectParameter("customerID", customerID) :
                new ObjectParameter("customerID", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_BookingCustomer_Save", bookingIDParameter, customerIDParameter);
        }
    
        /// <summary>
        /// Returns typed rows for an invoice id and a service package id; with either id null the
        /// procedure receives NULL for it, and an empty result is possible.
        /// </summary>
        public virtual ObjectResult<SP_BookingDetail_Generate_Result> SP_BookingDetail_Generate(Nullable<System.Guid> invoiceId, Nullable<System.Guid> servicePackageId)
        {
            var invoiceIdParameter = invoiceId.HasValue ?
                new ObjectParameter("invoiceId", invoiceId) :
                new ObjectParameter("invoiceId", typeof(System.Guid));
    
            var servicePackageIdParameter = servicePackageId.HasValue ?
                new ObjectParameter("servicePackageId", servicePackageId) :
                new ObjectParameter("servicePackageId", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_BookingDetail_Generate_Result>("SP_BookingDetail_Generate", invoiceIdParameter, servicePackageIdParameter);
        }
    
        /// <summary>
        /// Returns detail rows for one invoice id as an ObjectResult that can be enumerated only
        /// once.
        /// </summary>
        public virtual ObjectResult<SP_BookingDetail_GetByInvoice_Result> SP_BookingDetail_GetByInvoice(Nullable<System.Guid> invoiceId)
        {
            var invoiceIdParameter = invoiceId.HasValue ?
                new ObjectParameter("invoiceId", invoiceId) :
                new ObjectParameter("invoiceId", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_BookingDetail_GetByInvoice_Result>("SP_BookingDetail_GetByInvoice", invoiceIdParameter);
        }
    
        /// <summary>
        /// Forwards twenty-two values and returns the server row count. amount is passed apart from
        /// quantity and price and is not computed here: quantity 2 at price 50 with amount 90
        /// arrives as 2, 50 and 90, and any reconciling of them happens elsewhere.
        /// </summary>
        public virtual int SP_BookingDetail_Save(Nullable<System.Guid> bookingDetailId, Nullable<System.DateTime> saleDate, Nullable<System.Guid> serviceID, Nullable<int> quantity, Nullable<decimal> price, Nullable<decimal> amount, Nullable<double> ratePercent, Nullable<System.Guid> promotionID, Nullable<System.Guid> invoiceID, Nullable<System.Guid> originInvoiceID, Nullable<System.Guid> bookingID, Nullable<System.Guid> sessionID, Nullable<System.Guid> zoneID, Nullable<System.Guid> computerID, string channel, Nullable<System.Guid> servicePackageID, string groupBy, string transactionNo, Nullable<bool> isSplit, Nullable<int> rowState, string siteCode, string createdBy)
        {
            var bookingDetailIdParameter = bookingDetailId.HasValue ?
                new ObjectParameter("bookingDetailId", bookingDetailId) :
                new ObjectParameter("bookingDetailId", typeof(System.Guid));
    
            var saleDateParameter = saleDate.HasValue ?
                new ObjectParameter("saleDate", saleDate) :
                new ObjectParameter("saleDate", typeof(System.DateTime));
    
            var serviceIDParameter = serviceID.HasValue ?
                new ObjectParameter("serviceID", serviceID) :
                new ObjectParameter("serviceID", typeof(System.Guid));
    
            var quantityParameter = quantity.HasValue ?
                new ObjectParameter("quantity", quantity) :
                new ObjectParameter("quantity", typeof(int));
    
            var priceParameter = price.HasValue ?
                new ObjectParameter("price", price) :
                new ObjectParameter("price", typeof(decimal));
    
            var amountParameter = amount.HasValue ?
                new ObjectParameter("amount", amount) :
                new ObjectParameter("amount", typeof(decimal));
    
            // ratePercent is a double, unlike the decimal money fields, so values such as 0.1 are
            // held as binary floating point and are not exact.
            var ratePercentParameter = ratePercent.HasValue ?
                new ObjectParameter("ratePercent", ratePercent) :
                new ObjectParameter("ratePercent", typeof(double));
    
            var promotionIDParameter = promotionID.HasValue ?
                new ObjectParameter("promotionID", promotionID) :
                new ObjectParameter("promotionID", typeof(System.Guid));
    
            var invoiceIDParameter = invoiceID.HasValue ?
                new ObjectParameter("invoiceID", invoiceID) :
                new ObjectParameter("invoiceID", typeof(System.Guid));
    
            // originInvoiceID is sent as its own parameter next to invoiceID; both may be set,
            // either may be NULL, and this method relates neither to the other.
            var originInvoiceIDParameter = originInvoiceID.HasValue ?
                new ObjectParameter("originInvoiceID", originInvoiceID) :
                new ObjectParameter("originInvoiceID", typeof(System.Guid));
    
            var bookingIDParameter = bookingID.HasValue ?
                new ObjectParameter("bookingID", bookingID) :
                new ObjectParameter("bookingID", typeof(System.Guid));
    
            var sessionIDParameter = sessionID.HasValue ?
                new ObjectParameter("sessionID", sessionID) :
                new ObjectParameter("sessionID", typeof(System.Guid));
    
            var zoneIDParameter = zoneID.HasValue ?
                new ObjectParameter("zoneID", zoneID) :
                new ObjectParameter("zoneID", typeof(System.Guid));
    
            var computerIDParameter = computerID.HasValue ?
                new ObjectParameter("computerID", computerID) :
                new ObjectParameter("computerID", typeof(System.Guid));
    
            var channelParameter = channel != null ?
                new ObjectParameter("channel", channel) :
                new ObjectParameter("channel", typeof(string));
    
            var servicePackageIDParameter = servicePackageID.HasValue ?
                new ObjectParameter("servicePackageID", servicePackageID) :
                new ObjectParameter("servicePackageID", typeof(System.Guid));
    
            var groupByParameter = groupBy != null ?
                new ObjectParameter("groupBy", groupBy) :
                new ObjectParameter("groupBy", typeof(string));
    
            var transactionNoParameter = transactionNo != null ?
                new ObjectParameter("transactionNo", transactionNo) :
                new ObjectParameter("transactionNo", typeof(string));
    
            // isSplit and rowState are forwarded as given; rowState is a plain int and its meaning
            // is defined by the procedure, not here.
            var isSplitParameter = isSplit.HasValue ?
                new ObjectParameter("isSplit", isSplit) :
                new ObjectParameter("isSplit", typeof(bool));
    
            var rowStateParameter = rowState.HasValue ?
                new ObjectParameter("rowState", rowState) :
                new ObjectParameter("rowState", typeof(int));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("siteCode", siteCode) :
                new ObjectParameter("siteCode", typeof(string));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("createdBy", createdBy) :
                new ObjectParameter("createdBy", typeof(string));
    
            // The string names passed here, not the C# argument names, must match the function
            // import; the call runs at once and returns the count.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_BookingDetail_Save", bookingDetailIdParameter, saleDateParameter, serviceIDParameter, quantityParameter, priceParameter, amountParameter, ratePercentParameter, promotionIDParameter, invoiceIDParameter, originInvoiceIDParameter, bookingIDParameter, sessionIDParameter, zoneIDParameter, computerIDParameter, channelParameter, servicePackageIDParameter, groupByParameter, transactionNoParameter, isSplitParameter, rowStateParameter, siteCodeParameter, createdByParameter);
        }
    
        /// <summary>
        /// Forwards a payment id, an amount, a currency code, a booking id and a service id, and
        /// returns the server row count.
        /// </summary>
        public virtual int SP_BookingPayment_Save(Nullable<System.Guid> bookingPaymentId, Nullable<decimal> amount, string currencyCode, Nullable<System.Guid> bookingID, Nullable<System.Guid> serviceID)
        {
            var bookingPaymentIdParameter = bookingPaymentId.HasValue ?
                new ObjectParameter("bookingPaymentId", bookingPaymentId) :
                new ObjectParameter("bookingPaymentId", typeof(System.Guid));
    
            var amountParameter = amount.HasValue ?
                new ObjectParameter("amount", amount) :
                new ObjectParameter("amount", typeof(decimal));
    
            // currencyCode is sent as the text given; no check of length or case is made, so "usd"
            // and "USD" reach the procedure as two different values.
            var currencyCodeParameter = currencyCode != null ?
                new ObjectParameter("currencyCode", currencyCode) :
                new ObjectParameter("currencyCode", typeof(string));
    
            var bookingIDParameter = bookingID.HasValue ?
                new ObjectParameter("bookingID", bookingID) :
                new ObjectParameter("bookingID", typeof(System.Guid));
    
            var serviceIDParameter = serviceID.HasValue ?
                new ObjectParameter("serviceID", serviceID) :
                new ObjectParameter("serviceID", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_BookingPayment_Save", bookingPaymentIdParameter, amountParameter, currencyCodeParameter, bookingIDParameter, serviceIDParameter);
        }
    
        /// <summary>
        /// Returns rule rows for a site, a profile and a day count. dayBeforeUsing is passed
        /// through, so working it out, e.g. 3 for a check-in three days after today, is the
        /// caller's job.
        /// </summary>
        public virtual ObjectResult<SP_CancellationRule_GetAvailable_Result> SP_CancellationRule_GetAvailable(Nullable<System.Guid> siteID, Nullable<int> dayBeforeUsing, Nullable<System.Guid> profileId)
        {
            var siteIDParameter = siteID.HasValue ?
                new ObjectParameter("siteID", siteID) :
                new ObjectParameter("siteID", typeof(System.Guid));
    
            var dayBeforeUsingParameter = dayBeforeUsing.HasValue ?
                new ObjectParameter("dayBeforeUsing", dayBeforeUsing) :
                new ObjectParameter("dayBeforeUsing", typeof(int));
    
            var profileIdParameter = profileId.HasValue ?
                new ObjectParameter("profileId", profileId) :
                new ObjectParameter("profileId", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_CancellationRule_GetAvailable_Result>("SP_CancellationRule_GetAvailable", siteIDParameter, dayBeforeUsingParameter, profileIdParameter);
        }
    
        /// <summary>
        /// Runs sp_creatediagram with the same four parameters as sp_alterdiagram, under its own
        /// function import.
        /// </summary>
        public virtual int sp_creatediagram(string diagramname, Nullable<int> owner_id, Nullable<int> version, byte[] definition)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            var versionParameter = version.HasValue ?
                new ObjectParameter("version", version) :
                new ObjectParameter("version", typeof(int));
    
            // As with the other byte[] parameters, an empty definition is sent as zero bytes and
            // only null becomes NULL.
            var definitionParameter = definition != null ?
                new ObjectParameter("definition", definition) :
                new ObjectParameter("definition", typeof(byte[]));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_creatediagram", diagramnameParameter, owner_idParameter, versionParameter, definitionParameter);
        }
    
        /// <summary>
        /// Forwards eight customer values and returns the server row count; every string, including
        /// email and phoneNumber, is sent as given, with no format check.
        /// </summary>
        public virtual int SP_Customer_Save(Nullable<System.Guid> customerId, string email, string idOrPPNum, string name, string address, string phoneNumber, string customerType, string createdBy)
        {
            var customerIdParameter = customerId.HasValue ?
                new ObjectParameter("customerId", customerId) :
                new ObjectParameter("customerId", typeof(System.Guid));
    
            var emailParameter = email != null ?
                new ObjectParameter("email", email) :
                new ObjectParameter("email", typeof(string));
    
            var idOrPPNumParameter = idOrPPNum != null ?
                new ObjectParameter("idOrPPNum", idOrPPNum) :
                new ObjectParameter("idOrPPNum", typeof(string));
    
            var nameParameter = name != null ?
                new ObjectParameter("name", name) :
                new ObjectParameter("name", typeof(string));
    
            var addressParameter = address != null ?
                new ObjectParameter("address", address) :
                new ObjectParameter("address", typeof(string));
    
            var phoneNumberParameter = phoneNumber != null ?
                new ObjectParameter("phoneNumber", phoneNumber) :
                new ObjectParameter("phoneNumber", typeof(string));
    
            var customerTypeParameter = customerType != null ?
                new ObjectParameter("customerType", customerType) :
                new ObjectParameter("customerType", typeof(string));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("createdBy", createdBy) :
                new ObjectParameter("createdBy", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Customer_Save", customerIdParameter, emailParameter, idOrPPNumParameter, nameParameter, addressParameter, phoneNumberParameter, customerTypeParameter, createdByParameter);
        }
    
        /// <summary>
        /// Runs sp_dropdiagram with only a diagram name and an owner id.
        /// </summary>
        public virtual int sp_dropdiagram(string diagramname, Nullable<int> owner_id)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_dropdiagram", diagramnameParameter, owner_idParameter);
        }
    
        /// <summary>
        /// The procedure's single result column maps to string, so the result is a sequence of
        /// strings; callers read the first with FirstOrDefault and get null if no row comes back.
        /// Each call runs the procedure again, so two calls can give two different codes.
        /// </summary>
        public virtual ObjectResult<string> SP_GenBookingCode()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("SP_GenBookingCode");
        }
    
        /// <summary>
        /// Same shape as SP_GenBookingCode: an ObjectResult&lt;string&gt; that is read once, with
        /// each call executing the procedure anew.
        /// </summary>
        public virtual ObjectResult<string> SP_GenQRCode()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("SP_GenQRCode");
        }
    
        /// <summary>
        /// Takes no arguments and returns typed rows that must be read while the context is still
        /// alive.
        /// </summary>
        public virtual ObjectResult<SP_Get_Promotion_Result> SP_Get_Promotion()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Get_Promotion_Result>("SP_Get_Promotion");
        }
    
        /// <summary>
        /// Same parameterless shape, returning rows typed as SP_Get_ServiceGroup_Result.
        /// </summary>
        public virtual ObjectResult<SP_Get_ServiceGroup_Result> SP_Get_ServiceGroup()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Get_ServiceGroup_Result>("SP_Get_ServiceGroup");
        }
    
        /// <summary>
        /// Returns rate rows for a service subgroup, a site and a sale date; each null argument is
        /// sent as a typed NULL.
        /// </summary>
        public virtual ObjectResult<SP_Get_ServicePackageRate_Result> SP_Get_ServicePackageRate(Nullable<System.Guid> serviceSubGroupID, Nullable<System.Guid> siteID, Nullable<System.DateTime> dateSell)
        {
            var serviceSubGroupIDParameter = serviceSubGroupID.HasValue ?
                new ObjectParameter("serviceSubGroupID", serviceSubGroupID) :
                new ObjectParameter("serviceSubGroupID", typeof(System.Guid));
    
            var siteIDParameter = siteID.HasValue ?
                new ObjectParameter("siteID", siteID) :
                new ObjectParameter("siteID", typeof(System.Guid));
    
            // dateSell includes its time of day, and nothing here strips it before the call.
            var dateSellParameter = dateSell.HasValue ?
                new ObjectParameter("dateSell", dateSell) :
                new ObjectParameter("dateSell", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Get_ServicePackageRate_Result>("SP_Get_ServicePackageRate", serviceSubGroupIDParameter, siteIDParameter, dateSellParameter);
        }
    
        /// <summary>
        /// Parameterless call returning site rows through the same ObjectResult path.
        /// </summary>
        public virtual ObjectResult<SP_Get_Site_Result> SP_Get_Site()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Get_Site_Result>("SP_Get_Site");
        }
    
        /// <summary>
        /// Returns rows for a diagram name and owner id; with both null the procedure receives two
        /// NULLs.
        /// </summary>
        public virtual ObjectResult<sp_helpdiagramdefinition_Result> sp_helpdiagramdefinition(string diagramname, Nullable<int> owner_id)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<sp_helpdiagramdefinition_Result>("sp_helpdiagramdefinition", diagramnameParameter, owner_idParameter);
        }
    
        /// <summary>
        /// Same two parameters as sp_helpdiagramdefinition, returning rows typed as
        /// sp_helpdiagrams_Result.
        /// </summary>
        public virtual ObjectResult<sp_helpdiagrams_Result> sp_helpdiagrams(string diagramname, Nullable<int> owner_id)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<sp_helpdiagrams_Result>("sp_helpdiagrams", diagramnameParameter, owner_idParameter);
        }
    
        /// <summary>
        /// Returns invoice rows filtered by a date range and three codes; missing filters go as
        /// NULL, and siteCode here is text, not a Guid.
        /// </summary>
        public virtual ObjectResult<SP_Invoice_GetData_Result> SP_Invoice_GetData(Nullable<System.DateTime> startDate, Nullable<System.DateTime> endDate, string invoiceCode, string accountCode, string siteCode)
        {
            var startDateParameter = startDate.HasValue ?
                new ObjectParameter("startDate", startDate) :
                new ObjectParameter("startDate", typeof(System.DateTime));
    
            var endDateParameter = endDate.HasValue ?
                new ObjectParameter("endDate", endDate) :
                new ObjectParameter("endDate", typeof(System.DateTime));
    
            var invoiceCodeParameter = invoiceCode != null ?
                new ObjectParameter("invoiceCode", invoiceCode) :
                new ObjectParameter("invoiceCode", typeof(string));
    
            var accountCodeParameter = accountCode != null ?
                new ObjectParameter("accountCode", accountCode) :
                new ObjectParameter("accountCode", typeof(string));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("siteCode", siteCode) :
                new ObjectParameter("siteCode", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Invoice_GetData_Result>("SP_Invoice_GetData", startDateParameter, endDateParameter, invoiceCodeParameter, accountCodeParameter, siteCodeParameter);
        }
    
        /// <summary>
        /// Forwards eleven invoice values and returns the server row count. The money fields are
        /// independent: totalMoney 100 with paidAmount 150 and returnAmount 50 arrives as those
        /// three numbers, and nothing here works one out from the others.
        /// </summary>
        public virtual int SP_Invoice_Save(Nullable<System.Guid> invoiceID, string invoiceCode, Nullable<System.DateTime> invoiceDate, Nullable<decimal> totalMoney, Nullable<System.Guid> sessionID, Nullable<decimal> discountAmount, string description, Nullable<decimal> paidAmount, Nullable<decimal> returnAmount, string siteCode, string createdBy)
        {
            var invoiceIDParameter = invoiceID.HasValue ?
                new ObjectParameter("invoiceID", invoiceID) :
                new ObjectParameter("invoiceID", typeof(System.Guid));
    
            var invoiceCodeParameter = invoiceCode != null ?
                new ObjectParameter("invoiceCode", invoiceCode) :
                new ObjectParameter("invoiceCode", typeof(string));
    
            var invoiceDateParameter = invoiceDate.HasValue ?
                new ObjectParameter("invoiceDate", invoiceDate) :
                new ObjectParameter("invoiceDate", typeof(System.DateTime));
    
            var totalMoneyParameter = totalMoney.HasValue ?
                new ObjectParameter("totalMoney", totalMoney) :
                new ObjectParameter("totalMoney", typeof(decimal));
    
            var sessionIDParameter = sessionID.HasValue ?
                new ObjectParameter("sessionID", sessionID) :
                new ObjectParameter("sessionID", typeof(System.Guid));
    
            // discountAmount is forwarded on its own; it is not subtracted from totalMoney before
            // sending.
            var discountAmountParameter = discountAmount.HasValue ?
                new ObjectParameter("discountAmount", discountAmount) :
                new ObjectParameter("discountAmount", typeof(decimal));
    
            var descriptionParameter = description != null ?
                new ObjectParameter("description", description) :
                new ObjectParameter("description", typeof(string));
    
            var paidAmountParameter = paidAmount.HasValue ?
                new ObjectParameter("paidAmount", paidAmount) :
                new ObjectParameter("paidAmount", typeof(decimal));
    
            var returnAmountParameter = returnAmount.HasValue ?
                new ObjectParameter("returnAmount", returnAmount) :
                new ObjectParameter("returnAmount", typeof(decimal));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("siteCode", siteCode) :
                new ObjectParameter("siteCode", typeof(string));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("createdBy", createdBy) :
                new ObjectParameter("createdBy", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Invoice_Save", invoiceIDParameter, invoiceCodeParameter, invoiceDateParameter, totalMoneyParameter, sessionIDParameter, discountAmountParameter, descriptionParameter, paidAmountParameter, returnAmountParameter, siteCodeParameter, createdByParameter);
        }
    
        /// <summary>
        /// Records one amount for an invoice id, payment type id and booking id; splitting a
        /// payment across types means one call per type.
        /// </summary>
        public virtual int SP_InvoiceByPaymentType_Save(Nullable<System.Guid> invoiceID, Nullable<System.Guid> paymentTypeID, Nullable<System.Guid> bookingID, Nullable<decimal> amount, string siteCode, string createdBy)
        {
            var invoiceIDParameter = invoiceID.HasValue ?
                new ObjectParameter("invoiceID", invoiceID) :
                new ObjectParameter("invoiceID", typeof(System.Guid));
    
            var paymentTypeIDParameter = paymentTypeID.HasValue ?
                new ObjectParameter("paymentTypeID", paymentTypeID) :
                new ObjectParameter("paymentTypeID", typeof(System.Guid));
    
            var bookingIDParameter = bookingID.HasValue ?
                new ObjectParameter("bookingID", bookingID) :
                new ObjectParameter("bookingID", typeof(System.Guid));
    
            var amountParameter = amount.HasValue ?
                new ObjectParameter("amount", amount) :
                new ObjectParameter("amount", typeof(decimal));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("siteCode", siteCode) :
                new ObjectParameter("siteCode", typeof(string));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("createdBy", createdBy) :
                new ObjectParameter("createdBy", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_InvoiceByPaymentType_Save", invoiceIDParameter, paymentTypeIDParameter, bookingIDParameter, amountParameter, siteCodeParameter, createdByParameter);
        }
    
        /// <summary>
        /// Returns payment type rows for one invoice id; the ObjectResult streams them and can be
        /// read once.
        /// </summary>
        public virtual ObjectResult<SP_InvoicePaymentType_GetData_Result> SP_InvoicePaymentType_GetData(Nullable<System.Guid> invoiceId)
        {
            var invoiceIdParameter = invoiceId.HasValue ?
                new ObjectParameter("invoiceId", invoiceId) :
                new ObjectParameter("invoiceId", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_InvoicePaymentType_GetData_Result>("SP_InvoicePaymentType_GetData", invoiceIdParameter);
        }
    
        /// <summary>
        /// Runs SP_ReleaseBookingLock for a booking code and returns the server row count; a null
        /// code is sent as NULL.
        /// </summary>
        public virtual int SP_ReleaseBookingLock(string bookingCode)
        {
            var bookingCodeParameter = bookingCode != null ?
                new ObjectParameter("bookingCode", bookingCode) :
                new ObjectParameter("bookingCode", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_ReleaseBookingLock", bookingCodeParameter);
        }
    
        /// <summary>
        /// Renames a diagram given its current name, owner id and new name, each forwarded as given
        /// or as NULL.
        /// </summary>
        public virtual int sp_renamediagram(string diagramname, Nullable<int> owner_id, string new_diagramname)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            var new_diagramnameParameter = new_diagramname != null ?
                new ObjectParameter("new_diagramname", new_diagramname) :
                new ObjectParameter("new_diagramname", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_renamediagram", diagramnameParameter, owner_idParameter, new_diagramnameParameter);
        }
    
        /// <summary>
        /// Takes no parameters and returns the server row count for sp_upgraddiagrams.
        /// </summary>
        public virtual int sp_upgraddiagrams()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_upgraddiagrams");
        }
    
        /// <summary>
        /// Forwards nine access values and returns the server row count. Parameter names here start
        /// upper case, AccountID, UsingDate and so on, and status is a Nullable&lt;int&gt;.
        /// </summary>
        public virtual int spAccount_UsingAccess(Nullable<System.Guid> accountID, Nullable<System.DateTime> usingDate, Nullable<System.Guid> computerID, Nullable<System.Guid> serviceID, Nullable<decimal> totalMoney, Nullable<bool> isImportCard, string siteCode, string cardID, Nullable<int> status)
        {
            var accountIDParameter = accountID.HasValue ?
                new ObjectParameter("AccountID", accountID) :
                new ObjectParameter("AccountID", typeof(System.Guid));
    
            var usingDateParameter = usingDate.HasValue ?
                new ObjectParameter("UsingDate", usingDate) :
                new ObjectParameter("UsingDate", typeof(System.DateTime));
    
            var computerIDParameter = computerID.HasValue ?
                new ObjectParameter("ComputerID", computerID) :
                new ObjectParameter("ComputerID", typeof(System.Guid));
    
            var serviceIDParameter = serviceID.HasValue ?
                new ObjectParameter("ServiceID", serviceID) :
                new ObjectParameter("ServiceID", typeof(System.Guid));
    
            var totalMoneyParameter = totalMoney.HasValue ?
                new ObjectParameter("TotalMoney", totalMoney) :
                new ObjectParameter("TotalMoney", typeof(decimal));
    
            // isImportCard is a Nullable<bool>, so true, false and NULL are three different inputs
            // for the procedure.
            var isImportCardParameter = isImportCard.HasValue ?
                new ObjectParameter("IsImportCard", isImportCard) :
                new ObjectParameter("IsImportCard", typeof(bool));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("SiteCode", siteCode) :
                new ObjectParameter("SiteCode", typeof(string));
    
            var cardIDParameter = cardID != null ?
                new ObjectParameter("CardID", cardID) :
                new ObjectParameter("CardID", typeof(string));
    
            // Status is sent as an int here; spAccount_UsingAccess1 further down sends a Status
            // parameter as a string.
            var statusParameter = status.HasValue ?
                new ObjectParameter("Status", status) :
                new ObjectParameter("Status", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("spAccount_UsingAccess", accountIDParameter, usingDateParameter, computerIDParameter, serviceIDParameter, totalMoneyParameter, isImportCardParameter, siteCodeParameter, cardIDParameter, statusParameter);
        }
    
        /// <summary>
        /// Forwards a device name, card id and two dates and returns the int from non-generic
        /// ExecuteFunction, the server row count; any rows or output the procedure produces are not
        /// returned here.
        /// </summary>
        public virtual int spAccount_UsingCheck(string input_DeviceName, string input_CardID, Nullable<System.DateTime> input_Date, Nullable<System.DateTime> shift_Date)
        {
            var input_DeviceNameParameter = input_DeviceName != null ?
                new ObjectParameter("Input_DeviceName", input_DeviceName) :
                new ObjectParameter("Input_DeviceName", typeof(string));
    
            var input_CardIDParameter = input_CardID != null ?
                new ObjectParameter("Input_CardID", input_CardID) :
                new ObjectParameter("Input_CardID", typeof(string));
    
            var input_DateParameter = input_Date.HasValue ?
                new ObjectParameter("Input_Date", input_Date) :
                new ObjectParameter("Input_Date", typeof(System.DateTime));
    
            // Input_Date and Shift_Date are separate parameters; this method neither derives one
            // from the other nor compares them.
            var shift_DateParameter = shift_Date.HasValue ?
                new ObjectParameter("Shift_Date", shift_Date) :
                new ObjectParameter("Shift_Date", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("spAccount_UsingCheck", input_DeviceNameParameter, input_CardIDParameter, input_DateParameter, shift_DateParameter);
        }
    
        /// <summary>
        /// Forwards eleven log values and returns the server row count. The three timestamps are
        /// sent as the DateTime values passed, with no time-zone conversion, so device and server
        /// times must already be on the clock the caller intends.
        /// </summary>
        public virtual int spTCP_InsertLog(Nullable<System.DateTime> device_Time, string device_IP, string device_ID, string device_CommandContent, string device_CommandID, string device_CardID, Nullable<System.DateTime> server_Time, string server_CommandResultContent, string server_CommandResultID, string server_CommandResultMessage, Nullable<System.DateTime> server_EndTime)
        {
            var device_TimeParameter = device_Time.HasValue ?
                new ObjectParameter("Device_Time", device_Time) :
                new ObjectParameter("Device_Time", typeof(System.DateTime));
    
            var device_IPParameter = device_IP != null ?
                new ObjectParameter("Device_IP", device_IP) :
                new ObjectParameter("Device_IP", typeof(string));
    
            var device_IDParameter = device_ID != null ?
                new ObjectParameter("Device_ID", device_ID) :
                new ObjectParameter("Device_ID", typeof(string));
    
            // Command content and result strings are sent whole; no length limit is applied here,
            // so any limit comes from the database parameter types.
            var device_CommandContentParameter = device_CommandContent != null ?
                new ObjectParameter("Device_CommandContent", device_CommandContent) :
                new ObjectParameter("Device_CommandContent", typeof(string));
    
            var device_CommandIDParameter = device_CommandID != null ?
                new ObjectParameter("Device_CommandID", device_CommandID) :
                new ObjectParameter("Device_CommandID", typeof(string));
    
            var device_CardIDParameter = device_CardID != null ?
                new ObjectParameter("Device_CardID", device_CardID) :
                new ObjectParameter("Device_CardID", typeof(string));
    
            var server_TimeParameter = server_Time.HasValue ?
                new ObjectParameter("Server_Time", server_Time) :
                new ObjectParameter("Server_Time", typeof(System.DateTime));
    
            var server_CommandResultContentParameter = server_CommandResultContent != null ?
                new ObjectParameter("Server_CommandResultContent", server_CommandResultContent) :
                new ObjectParameter("Server_CommandResultContent", typeof(string));
    
            var server_CommandResultIDParameter = server_CommandResultID != null ?
                new ObjectParameter("Server_CommandResultID", server_CommandResultID) :
                new ObjectParameter("Server_CommandResultID", typeof(string));
    
            var server_CommandResultMessageParameter = server_CommandResultMessage != null ?
                new ObjectParameter("Server_CommandResultMessage", server_CommandResultMessage) :
                new ObjectParameter("Server_CommandResultMessage", typeof(string));
    
            var server_EndTimeParameter = server_EndTime.HasValue ?
                new ObjectParameter("Server_EndTime", server_EndTime) :
                new ObjectParameter("Server_EndTime", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("spTCP_InsertLog", device_TimeParameter, device_IPParameter, device_IDParameter, device_CommandContentParameter, device_CommandIDParameter, device_CardIDParameter, server_TimeParameter, server_CommandResultContentParameter, server_CommandResultIDParameter, server_CommandResultMessageParameter, server_EndTimeParameter);
        }
    
        /// <summary>
        /// Builds the same four parameters as dws_SearchFK, ParentTable capitalized likewise, but
        /// calls the function import named testfk.
        /// </summary>
        public virtual int testfk(string table, Nullable<int> lvl, string parentTable, Nullable<bool> debug)
        {
            var tableParameter = table != null ?
                new ObjectParameter("table", table) :
                new ObjectParameter("table", typeof(string));
    
            var lvlParameter = lvl.HasValue ?
                new ObjectParameter("lvl", lvl) :
                new ObjectParameter("lvl", typeof(int));
    
            var parentTableParameter = parentTable != null ?
                new ObjectParameter("ParentTable", parentTable) :
                new ObjectParameter("ParentTable", typeof(string));
    
            var debugParameter = debug.HasValue ?
                new ObjectParameter("debug", debug) :
                new ObjectParameter("debug", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("testfk", tableParameter, lvlParameter, parentTableParameter, debugParameter);
        }
    
        /// <summary>
        /// Runs ups_AutoGenSelectFK with a table name, a condition string and a sync id. pCondition
        /// is sent as a parameter value; this method does not build SQL text from it, and what the
        /// procedure does with the text is up to it.
        /// </summary>
        public virtual int ups_AutoGenSelectFK(string pTable, string pCondition, Nullable<System.Guid> pSyncID)
        {
            var pTableParameter = pTable != null ?
                new ObjectParameter("pTable", pTable) :
                new ObjectParameter("pTable", typeof(string));
    
            var pConditionParameter = pCondition != null ?
                new ObjectParameter("pCondition", pCondition) :
                new ObjectParameter("pCondition", typeof(string));
    
            var pSyncIDParameter = pSyncID.HasValue ?
                new ObjectParameter("pSyncID", pSyncID) :
                new ObjectParameter("pSyncID", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ups_AutoGenSelectFK", pTableParameter, pConditionParameter, pSyncIDParameter);
        }
    
        /// <summary>
        /// DbFunction maps this method to the function ups_FAutoGenSelectFK in the ezTicketEntities
        /// namespace, so the method can also appear inside a LINQ to Entities query, where EF
        /// translates the call instead of running this body.
        /// </summary>
        [DbFunction("ezTicketEntities", "ups_FAutoGenSelectFK")]
        public virtual IQueryable<ups_FAutoGenSelectFK_Result> ups_FAutoGenSelectFK(string pTable, string pCondition)
        {
            // The same null-to-typed-NULL rule applies here, so a null pTable still yields a query
            // that can be composed and run.
            var pTableParameter = pTable != null ?
                new ObjectParameter("pTable", pTable) :
                new ObjectParameter("pTable", typeof(string));
    
            var pConditionParameter = pCondition != null ?
                new ObjectParameter("pCondition", pCondition) :
                new ObjectParameter("pCondition", typeof(string));
    
            // CreateQuery builds an Entity SQL query that calls the function with @pTable and
            // @pCondition, the two ObjectParameters matched by name. Nothing runs until the
            // IQueryable is enumerated, and further operators such as Where or Take become part of
            // the same database query.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<ups_FAutoGenSelectFK_Result>("[ezTicketEntities].[ups_FAutoGenSelectFK](@pTable, @pCondition)", pTableParameter, pConditionParameter);
        }
    
        /// <summary>
        /// Builds the same four parameters as dws_SearchFK and testfk and calls the function import
        /// usp_SearchFK, returning the server row count.
        /// </summary>
        public virtual int usp_SearchFK(string table, Nullable<int> lvl, string parentTable, Nullable<bool> debug)
        {
            var tableParameter = table != null ?
                new ObjectParameter("table", table) :
                new ObjectParameter("table", typeof(string));
    
            var lvlParameter = lvl.HasValue ?
                new ObjectParameter("lvl", lvl) :
                new ObjectParameter("lvl", typeof(int));
    
            var parentTableParameter = parentTable != null ?
                new ObjectParameter("ParentTable", parentTable) :
                new ObjectParameter("ParentTable", typeof(string));
    
            var debugParameter = debug.HasValue ?
                new ObjectParameter("debug", debug) :
                new ObjectParameter("debug", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_SearchFK", tableParameter, lvlParameter, parentTableParameter, debugParameter);
        }
    
        /// <summary>
        /// Extends usp_SearchFK's four parameters with guiid, a fifth Guid sent as NULL when
        /// missing.
        /// </summary>
        public virtual int usp_SearchFK2(string table, Nullable<int> lvl, string parentTable, Nullable<bool> debug, Nullable<System.Guid> guiid)
        {
            var tableParameter = table != null ?
                new ObjectParameter("table", table) :
                new ObjectParameter("table", typeof(string));
    
            var lvlParameter = lvl.HasValue ?
                new ObjectParameter("lvl", lvl) :
                new ObjectParameter("lvl", typeof(int));
    
            var parentTableParameter = parentTable != null ?
                new ObjectParameter("ParentTable", parentTable) :
                new ObjectParameter("ParentTable", typeof(string));
    
            var debugParameter = debug.HasValue ?
                new ObjectParameter("debug", debug) :
                new ObjectParameter("debug", typeof(bool));
    
            var guiidParameter = guiid.HasValue ?
                new ObjectParameter("guiid", guiid) :
                new ObjectParameter("guiid", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_SearchFK2", tableParameter, lvlParameter, parentTableParameter, debugParameter, guiidParameter);
        }
    
        /// <summary>
        /// Same signature and parameter building as sp_alterdiagram, but calls the separate
        /// function import sp_alterdiagram1; the method chosen decides which mapped procedure runs.
        /// </summary>
        public virtual int sp_alterdiagram1(string diagramname, Nullable<int> owner_id, Nullable<int> version, byte[] definition)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            var versionParameter = version.HasValue ?
                new ObjectParameter("version", version) :
                new ObjectParameter("version", typeof(int));
    
            var definitionParameter = definition != null ?
                new ObjectParameter("definition", definition) :
                new ObjectParameter("definition", typeof(byte[]));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_alterdiagram1", diagramnameParameter, owner_idParameter, versionParameter, definitionParameter);
        }
    
        /// <summary>
        /// Matches sp_creatediagram parameter for parameter and calls the function import
        /// sp_creatediagram1.
        /// </summary>
        public virtual int sp_creatediagram1(string diagramname, Nullable<int> owner_id, Nullable<int> version, byte[] definition)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            var versionParameter = version.HasValue ?
                new ObjectParameter("version", version) :
                new ObjectParameter("version", typeof(int));
    
            var definitionParameter = definition != null ?
                new ObjectParameter("definition", definition) :
                new ObjectParameter("definition", typeof(byte[]));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_creatediagram1", diagramnameParameter, owner_idParameter, versionParameter, definitionParameter);
        }
    
        /// <summary>
        /// Matches sp_dropdiagram and calls sp_dropdiagram1.
        /// </summary>
        public virtual int sp_dropdiagram1(string diagramname, Nullable<int> owner_id)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_dropdiagram1", diagramnameParameter, owner_idParameter);
        }
    
        /// <summary>
        /// Matches sp_helpdiagramdefinition and returns rows typed as
        /// sp_helpdiagramdefinition1_Result.
        /// </summary>
        public virtual ObjectResult<sp_helpdiagramdefinition1_Result> sp_helpdiagramdefinition1(string diagramname, Nullable<int> owner_id)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<sp_helpdiagramdefinition1_Result>("sp_helpdiagramdefinition1", diagramnameParameter, owner_idParameter);
        }
    
        /// <summary>
        /// Matches sp_helpdiagrams and returns rows typed as sp_helpdiagrams1_Result.
        /// </summary>
        public virtual ObjectResult<sp_helpdiagrams1_Result> sp_helpdiagrams1(string diagramname, Nullable<int> owner_id)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<sp_helpdiagrams1_Result>("sp_helpdiagrams1", diagramnameParameter, owner_idParameter);
        }
    
        /// <summary>
        /// Matches sp_renamediagram and calls sp_renamediagram1.
        /// </summary>
        public virtual int sp_renamediagram1(string diagramname, Nullable<int> owner_id, string new_diagramname)
        {
            var diagramnameParameter = diagramname != null ?
                new ObjectParameter("diagramname", diagramname) :
                new ObjectParameter("diagramname", typeof(string));
    
            var owner_idParameter = owner_id.HasValue ?
                new ObjectParameter("owner_id", owner_id) :
                new ObjectParameter("owner_id", typeof(int));
    
            var new_diagramnameParameter = new_diagramname != null ?
                new ObjectParameter("new_diagramname", new_diagramname) :
                new ObjectParameter("new_diagramname", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_renamediagram1", diagramnameParameter, owner_idParameter, new_diagramnameParameter);
        }
    
        /// <summary>
        /// Parameterless like sp_upgraddiagrams, calling sp_upgraddiagrams1.
        /// </summary>
        public virtual int sp_upgraddiagrams1()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_upgraddiagrams1");
        }
    
        /// <summary>
        /// Takes the same arguments as spAccount_UsingAccess except that status is a string, so
        /// Status goes as text, or a typed NULL string, to the function import
        /// spAccount_UsingAccess1.
        /// </summary>
        public virtual int spAccount_UsingAccess1(Nullable<System.Guid> accountID, Nullable<System.DateTime> usingDate, Nullable<System.Guid> computerID, Nullable<System.Guid> serviceID, Nullable<decimal> totalMoney, Nullable<bool> isImportCard, string siteCode, string cardID, string status)
        {
            var accountIDParameter = accountID.HasValue ?
                new ObjectParameter("AccountID", accountID) :
                new ObjectParameter("AccountID", typeof(System.Guid));
    
            var usingDateParameter = usingDate.HasValue ?
                new ObjectParameter("UsingDate", usingDate) :
                new ObjectParameter("UsingDate", typeof(System.DateTime));
    
            var computerIDParameter = computerID.HasValue ?
                new ObjectParameter("ComputerID", computerID) :
                new ObjectParameter("ComputerID", typeof(System.Guid));
    
            var serviceIDParameter = serviceID.HasValue ?
                new ObjectParameter("ServiceID", serviceID) :
                new ObjectParameter("ServiceID", typeof(System.Guid));
    
            var totalMoneyParameter = totalMoney.HasValue ?
                new ObjectParameter("TotalMoney", totalMoney) :
                new ObjectParameter("TotalMoney", typeof(decimal));
    
            var isImportCardParameter = isImportCard.HasValue ?
                new ObjectParameter("IsImportCard", isImportCard) :
                new ObjectParameter("IsImportCard", typeof(bool));
    
            var siteCodeParameter = siteCode != null ?
                new ObjectParameter("SiteCode", siteCode) :
                new ObjectParameter("SiteCode", typeof(string));
    
            var cardIDParameter = cardID != null ?
                new ObjectParameter("CardID", cardID) :
                new ObjectParameter("CardID", typeof(string));
    
            // Because status is a string here, an empty string is sent as an empty string and only
            // null becomes NULL; for the int form, 0 would be a real value.
            var statusParameter = status != null ?
                new ObjectParameter("Status", status) :
                new ObjectParameter("Status", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("spAccount_UsingAccess1", accountIDParameter, usingDateParameter, computerIDParameter, serviceIDParameter, totalMoneyParameter, isImportCardParameter, siteCodeParameter, cardIDParameter, statusParameter);
        }
    
        /// <summary>
        /// Same four parameters as spAccount_UsingCheck, sent to the function import
        /// spAccount_UsingCheck1.
        /// </summary>
        public virtual int spAccount_UsingCheck1(string input_DeviceName, string input_CardID, Nullable<System.DateTime> input_Date, Nullable<System.DateTime> shift_Date)
        {
            var input_DeviceNameParameter = input_DeviceName != null ?
                new ObjectParameter("Input_DeviceName", input_DeviceName) :
                new ObjectParameter("Input_DeviceName", typeof(string));
    
            var input_CardIDParameter = input_CardID != null ?
                new ObjectParameter("Input_CardID", input_CardID) :
                new ObjectParameter("Input_CardID", typeof(string));
    
            var input_DateParameter = input_Date.HasValue ?
                new ObjectParameter("Input_Date", input_Date) :
                new ObjectParameter("Input_Date", typeof(System.DateTime));
    
            var shift_DateParameter = shift_Date.HasValue ?
                new ObjectParameter("Shift_Date", shift_Date) :
                new ObjectParameter("Shift_Date", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("spAccount_UsingCheck1", input_DeviceNameParameter, input_CardIDParameter, input_DateParameter, shift_DateParameter);
        }
    
        /// <summary>
        /// Same eleven log parameters as spTCP_InsertLog, sent to spTCP_InsertLog1.
        /// </summary>
        public virtual int spTCP_InsertLog1(Nullable<System.DateTime> device_Time, string device_IP, string device_ID, string device_CommandContent, string device_CommandID, string device_CardID, Nullable<System.DateTime> server_Time, string server_CommandResultContent, string server_CommandResultID, string server_CommandResultMessage, Nullable<System.DateTime> server_EndTime)
        {
            var device_TimeParameter = device_Time.HasValue ?
                new ObjectParameter("Device_Time", device_Time) :
                new ObjectParameter("Device_Time", typeof(System.DateTime));
    
            var device_IPParameter = device_IP != null ?
                new ObjectParameter("Device_IP", device_IP) :
                new ObjectParameter("Device_IP", typeof(string));
    
            var device_IDParameter = device_ID != null ?
                new ObjectParameter("Device_ID", device_ID) :
                new ObjectParameter("Device_ID", typeof(string));
    
            var device_CommandContentParameter = device_CommandContent != null ?
                new ObjectParameter("Device_CommandContent", device_CommandContent) :
                new ObjectParameter("Device_CommandContent", typeof(string));
    
            var device_CommandIDParameter = device_CommandID != null ?
                new ObjectParameter("Device_CommandID", device_CommandID) :
                new ObjectParameter("Device_CommandID", typeof(string));
    
            var device_CardIDParameter = device_CardID != null ?
                new ObjectParameter("Device_CardID", device_CardID) :
                new ObjectParameter("Device_CardID", typeof(string));
    
            var server_TimeParameter = server_Time.HasValue ?
                new ObjectParameter("Server_Time", server_Time) :
                new ObjectParameter("Server_Time", typeof(System.DateTime));
    
            var server_CommandResultContentParameter = server_CommandResultContent != null ?
                new ObjectParameter("Server_CommandResultContent", server_CommandResultContent) :
                new ObjectParameter("Server_CommandResultContent", typeof(string));
    
            var server_CommandResultIDParameter = server_CommandResultID != null ?
                new ObjectParameter("Server_CommandResultID", server_CommandResultID) :
                new ObjectParameter("Server_CommandResultID", typeof(string));
    
            var server_CommandResultMessageParameter = server_CommandResultMessage != null ?
                new ObjectParameter("Server_CommandResultMessage", server_CommandResultMessage) :
                new ObjectParameter("Server_CommandResultMessage", typeof(string));
    
            var server_EndTimeParameter = server_EndTime.HasValue ?
                new ObjectParameter("Server_EndTime", server_EndTime) :
                new ObjectParameter("Server_EndTime", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("spTCP_InsertLog1", device_TimeParameter, device_IPParameter, device_IDParameter, device_CommandContentParameter, device_CommandIDParameter, device_CardIDParameter, server_TimeParameter, server_CommandResultContentParameter, server_CommandResultIDParameter, server_CommandResultMessageParameter, server_EndTimeParameter);
        }
    
        /// <summary>
        /// Returns log rows for a date range and a device id. Whether ToDate is inclusive is up to
        /// the procedure; a ToDate at midnight sends midnight, not the end of that day.
        /// </summary>
        public virtual ObjectResult<spTCP_SearchLog_Result> spTCP_SearchLog(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string deviceID)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(System.DateTime));
    
            var deviceIDParameter = deviceID != null ?
                new ObjectParameter("DeviceID", deviceID) :
                new ObjectParameter("DeviceID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spTCP_SearchLog_Result>("spTCP_SearchLog", fromDateParameter, toDateParameter, deviceIDParameter);
        }
    
        /// <summary>
        /// Same FromDate, ToDate and DeviceID parameters as spTCP_SearchLog, returning per-day rows
        /// as an ObjectResult read once.
        /// </summary>
        public virtual ObjectResult<spTCP_StatisticByDay_Result> spTCP_StatisticByDay(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string deviceID)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(System.DateTime));
    
            var deviceIDParameter = deviceID != null ?
                new ObjectParameter("DeviceID", deviceID) :
                new ObjectParameter("DeviceID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spTCP_StatisticByDay_Result>("spTCP_StatisticByDay", fromDateParameter, toDateParameter, deviceIDParameter);
        }
    
        /// <summary>
        /// Same three parameters, returning rows typed as spTCP_StatisticByDevice_Result.
        /// </summary>
        public virtual ObjectResult<spTCP_StatisticByDevice_Result> spTCP_StatisticByDevice(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string deviceID)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(System.DateTime));
    
            var deviceIDParameter = deviceID != null ?
                new ObjectParameter("DeviceID", deviceID) :
                new ObjectParameter("DeviceID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spTCP_StatisticByDevice_Result>("spTCP_StatisticByDevice", fromDateParameter, toDateParameter, deviceIDParameter);
        }
    
        /// <summary>
        /// Same three parameters, returning rows typed as spTCP_StatisticByHour_Result.
        /// </summary>
        public virtual ObjectResult<spTCP_StatisticByHour_Result> spTCP_StatisticByHour(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string deviceID)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(System.DateTime));
    
            var deviceIDParameter = deviceID != null ?
                new ObjectParameter("DeviceID", deviceID) :
                new ObjectParameter("DeviceID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spTCP_StatisticByHour_Result>("spTCP_StatisticByHour", fromDateParameter, toDateParameter, deviceIDParameter);
        }
    
        /// <summary>
        /// Same three parameters, returning rows typed as spTCP_StatisticSummary_Result.
        /// </summary>
        public virtual ObjectResult<spTCP_StatisticSummary_Result> spTCP_StatisticSummary(Nullable<System.DateTime> fromDate, Nullable<System.DateTime> toDate, string deviceID)
        {
            var fromDateParameter = fromDate.HasValue ?
                new ObjectParameter("FromDate", fromDate) :
                new ObjectParameter("FromDate", typeof(System.DateTime));
    
            var toDateParameter = toDate.HasValue ?
                new ObjectParameter("ToDate", toDate) :
                new ObjectParameter("ToDate", typeof(System.DateTime));
    
            var deviceIDParameter = deviceID != null ?
                new ObjectParameter("DeviceID", deviceID) :
                new ObjectParameter("DeviceID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<spTCP_StatisticSummary_Result>("spTCP_StatisticSummary", fromDateParameter, toDateParameter, deviceIDParameter);
        }
    
        /// <summary>
        /// P_ServiceRateID and P_ServiceSubGroupID are strings, not Guids, so a caller passes text
        /// such as a Guid's ToString(). No format check happens before the call.
        /// </summary>
        public virtual ObjectResult<rpt_rev_detail_Result> rpt_rev_detail(string p_ServiceRateID, string p_ServiceSubGroupID, Nullable<System.DateTime> p_FROMDATE, Nullable<System.DateTime> p_TODATE, string p_CASHIER, string p_SiteCode, string p_Channel)
        {
            var p_ServiceRateIDParameter = p_ServiceRateID != null ?
                new ObjectParameter("P_ServiceRateID", p_ServiceRateID) :
                new ObjectParameter("P_ServiceRateID", typeof(string));
    
            var p_ServiceSubGroupIDParameter = p_ServiceSubGroupID != null ?
                new ObjectParameter("P_ServiceSubGroupID", p_ServiceSubGroupID) :
                new ObjectParameter("P_ServiceSubGroupID", typeof(string));
    
            var p_FROMDATEParameter = p_FROMDATE.HasValue ?
                new ObjectParameter("P_FROMDATE", p_FROMDATE) :
                new ObjectParameter("P_FROMDATE", typeof(System.DateTime));
    
            var p_TODATEParameter = p_TODATE.HasValue ?
                new ObjectParameter("P_TODATE", p_TODATE) :
                new ObjectParameter("P_TODATE", typeof(System.DateTime));
    
            var p_CASHIERParameter = p_CASHIER != null ?
                new ObjectParameter("P_CASHIER", p_CASHIER) :
                new ObjectParameter("P_CASHIER", typeof(string));
    
            var p_SiteCodeParameter = p_SiteCode != null ?
                new ObjectParameter("P_SiteCode", p_SiteCode) :
                new ObjectParameter("P_SiteCode", typeof(string));
    
            var p_ChannelParameter = p_Channel != null ?
                new ObjectParameter("P_Channel", p_Channel) :
                new ObjectParameter("P_Channel", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<rpt_rev_detail_Result>("rpt_rev_detail", p_ServiceRateIDParameter, p_ServiceSubGroupIDParameter, p_FROMDATEParameter, p_TODATEParameter, p_CASHIERParameter, p_SiteCodeParameter, p_ChannelParameter);
        }
    
        /// <summary>
        /// Takes the same seven arguments as rpt_rev_detail, but the first two parameter names
        /// start with lower-case p_ and the rest with P_; each string must stay as the function
        /// import declares it.
        /// </summary>
        public virtual ObjectResult<rpt_rev_sum_Result> rpt_rev_sum(string p_ServiceRateID, string p_ServiceSubGroupID, Nullable<System.DateTime> p_FROMDATE, Nullable<System.DateTime> p_TODATE, string p_CASHIER, string p_SITECODE, string p_Channel)
        {
            var p_ServiceRateIDParameter = p_ServiceRateID != null ?
                new ObjectParameter("p_ServiceRateID", p_ServiceRateID) :
                new ObjectParameter("p_ServiceRateID", typeof(string));
    
            var p_ServiceSubGroupIDParameter = p_ServiceSubGroupID != null ?
                new ObjectParameter("p_ServiceSubGroupID", p_ServiceSubGroupID) :
                new ObjectParameter("p_ServiceSubGroupID", typeof(string));
    
            var p_FROMDATEParameter = p_FROMDATE.HasValue ?
                new ObjectParameter("P_FROMDATE", p_FROMDATE) :
                new ObjectParameter("P_FROMDATE", typeof(System.DateTime));
    
            var p_TODATEParameter = p_TODATE.HasValue ?
                new ObjectParameter("P_TODATE", p_TODATE) :
                new ObjectParameter("P_TODATE", typeof(System.DateTime));
    
            var p_CASHIERParameter = p_CASHIER != null ?
                new ObjectParameter("P_CASHIER", p_CASHIER) :
                new ObjectParameter("P_CASHIER", typeof(string));
    
            var p_SITECODEParameter = p_SITECODE != null ?
                new ObjectParameter("P_SITECODE", p_SITECODE) :
                new ObjectParameter("P_SITECODE", typeof(string));
    
            var p_ChannelParameter = p_Channel != null ?
                new ObjectParameter("P_Channel", p_Channel) :
                new ObjectParameter("P_Channel", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<rpt_rev_sum_Result>("rpt_rev_sum", p_ServiceRateIDParameter, p_ServiceSubGroupIDParameter, p_FROMDATEParameter, p_TODATEParameter, p_CASHIERParameter, p_SITECODEParameter, p_ChannelParameter);
        }
    
        /// <summary>
        /// Takes the same seven filters as Rpt_Booking_Summary_Revenue_B2B, but calls non-generic
        /// ExecuteFunction, so it returns the server row count and no report rows come back through
        /// it.
        /// </summary>
        public virtual int Rpt_Booking_Detail_ByProfile(string profileCode, string profileName, string taxNo, string bookingStatus, Nullable<System.DateTime> startDate, Nullable<System.DateTime> endDate, Nullable<System.Guid> siteId)
        {
            var profileCodeParameter = profileCode != null ?
                new ObjectParameter("ProfileCode", profileCode) :
                new ObjectParameter("ProfileCode", typeof(string));
    
            var profileNameParameter = profileName != null ?
                new ObjectParameter("ProfileName", profileName) :
                new ObjectParameter("ProfileName", typeof(string));
    
            var taxNoParameter = taxNo != null ?
                new ObjectParameter("TaxNo", taxNo) :
                new ObjectParameter("TaxNo", typeof(string));
    
            var bookingStatusParameter = bookingStatus != null ?
                new ObjectParameter("bookingStatus", bookingStatus) :
                new ObjectParameter("bookingStatus", typeof(string));
    
            var startDateParameter = startDate.HasValue ?
                new ObjectParameter("startDate", startDate) :
                new ObjectParameter("startDate", typeof(System.DateTime));
    
            var endDateParameter = endDate.HasValue ?
                new ObjectParameter("endDate", endDate) :
                new ObjectParameter("endDate", typeof(System.DateTime));
    
            var siteIdParameter = siteId.HasValue ?
                new ObjectParameter("siteId", siteId) :
                new ObjectParameter("siteId", typeof(System.Guid));
    
            // The call runs at once when the method is invoked, unlike the IQueryable from
            // ups_FAutoGenSelectFK, which runs only when enumerated.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Rpt_Booking_Detail_ByProfile", profileCodeParameter, profileNameParameter, taxNoParameter, bookingStatusParameter, startDateParameter, endDateParameter, siteIdParameter);
        }
    }
}
