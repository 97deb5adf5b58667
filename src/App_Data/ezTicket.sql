-- BEGIN TABLES
CREATE TABLE [dbo].[m_Camera] (
    [ID] uniqueidentifier NOT NULL,
    [URL] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Camera] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_CardReader] (
    [ID] uniqueidentifier NOT NULL,
    [CardReader] nvarchar(max) NULL,
    [Type] int NULL,
    [Length] int NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_CardReader] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_City] (
    [ID] uniqueidentifier NOT NULL,
    [Code] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [RegionID] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_City] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_City_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [CityID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_City_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Computer] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ZoneID] uniqueidentifier NULL,
    [ComputerTypeID] uniqueidentifier NULL,
    [IsACM] bit NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Computer] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ComputerShowImage] (
    [ID] uniqueidentifier NOT NULL,
    [OriginComputerID] uniqueidentifier NULL,
    [ComputerID] uniqueidentifier NULL,
    [ComputerName] nvarchar(max) NULL,
    [PictureIndex] int NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_ComputerShowImage] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ComputerType] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_ComputerType] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ConfigServiceCamera] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [CameraID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_ConfigServiceCamera] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ConfigServiceZone] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [ZoneID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ConfigServiceZone] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Currency] (
    [ID] uniqueidentifier NOT NULL,
    [CurrencyCode] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [ExchangeRateID] uniqueidentifier NULL,
    CONSTRAINT [PK_m_Currency] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Department] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Department] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_District] (
    [ID] uniqueidentifier NOT NULL,
    [Code] nvarchar(max) NULL,
    [CityID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_District] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_District_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [DistrictID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    CONSTRAINT [PK_m_District_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_EmailTemplate] (
    [ID] uniqueidentifier NOT NULL,
    [KeyName] nvarchar(max) NULL,
    [Type] int NULL,
    [SiteID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_EmailTemplate] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_EmailTemplate_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [EmailTemplateID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Body] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_EmailTemplate_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Employee] (
    [ID] uniqueidentifier NOT NULL,
    [MasterCode] nvarchar(max) NULL,
    [EmployeeCode] nvarchar(max) NULL,
    [EmployeeName] nvarchar(max) NULL,
    [DateOfBirth] datetime NULL,
    [Sex] bit NULL,
    [DepartmentID] uniqueidentifier NULL,
    [PositionID] uniqueidentifier NULL,
    [WardID] uniqueidentifier NULL,
    [DistrictID] uniqueidentifier NULL,
    [CityID] uniqueidentifier NULL,
    [Address] nvarchar(max) NULL,
    [Telephone] nvarchar(max) NULL,
    [IdentityNo] nvarchar(max) NULL,
    [IdentityDate] datetime NULL,
    [IdentityPlace] nvarchar(max) NULL,
    [WorkingDate] datetime NULL,
    [EmployeeTypeID] uniqueidentifier NULL,
    [EmployeeGroupID] uniqueidentifier NULL,
    [MaxdayZone] int NULL,
    [LicensePlate1] nvarchar(max) NULL,
    [LicensePlate2] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Avatar] varbinary(max) NULL,
    [ImageType] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Employee] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_EmployeeGroup] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_EmployeeGroup] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_EmployeeMealShift] (
    [ID] uniqueidentifier NOT NULL,
    [EmployeeID] uniqueidentifier NULL,
    [MealShiftID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_EmployeeMealShift] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_EmployeeType] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_EmployeeType] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_EmployeeZone] (
    [ID] uniqueidentifier NOT NULL,
    [EmployeeID] uniqueidentifier NULL,
    [ZoneID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_EmployeeZone] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ExchangeRate] (
    [ID] uniqueidentifier NOT NULL,
    [FromCode] uniqueidentifier NULL,
    [ToCode] uniqueidentifier NULL,
    [Rate] decimal(18,2) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ExchangeRate] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_FreeOfCharge] (
    [ID] uniqueidentifier NOT NULL,
    [Type] int NULL,
    [Quantity] int NULL,
    [FromDate] datetime NULL,
    [ToDate] datetime NULL,
    [Description] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_FreeOfCharge] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_FreeOfChargeService] (
    [ID] uniqueidentifier NOT NULL,
    [FreeOfChargeID] uniqueidentifier NULL,
    [ServiceID] uniqueidentifier NULL,
    [DiscountRate] decimal(18,2) NULL,
    [Quantity] int NULL,
    [Description] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    CONSTRAINT [PK_m_FreeOfChargeService] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Language] (
    [ID] uniqueidentifier NOT NULL,
    [LangCode] nvarchar(max) NULL,
    [Currency] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [ImgURL] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [Inactive] bit NULL,
    [CreatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Language] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_MealShift] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_MealShift] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Member] (
    [ID] uniqueidentifier NOT NULL,
    [Fullname] nvarchar(max) NULL,
    [Gender] nvarchar(max) NULL,
    [Address] nvarchar(max) NULL,
    [BirthDay] datetime NULL,
    [Email] nvarchar(max) NULL,
    [AlternativeEmail] nvarchar(max) NULL,
    [CellPhone] nvarchar(max) NULL,
    [CardIssueCount] int NULL,
    [PhoneNumber] nvarchar(max) NULL,
    [PostalCode] nvarchar(max) NULL,
    [WardID] uniqueidentifier NOT NULL,
    [IdentityCard] nvarchar(max) NULL,
    [MemberType] nvarchar(max) NULL,
    [ProfileID] uniqueidentifier NULL,
    [Username] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [Avatar] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Member] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PaymentGateway] (
    [ID] uniqueidentifier NOT NULL,
    [PaymentCode] nvarchar(max) NULL,
    [LogoURL] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_PaymentGateway] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PaymentGateway_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [PaymentGatewayID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_PaymentGateway_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PaymentParameter] (
    [ID] uniqueidentifier NOT NULL,
    [PaymentGatewayID] uniqueidentifier NULL,
    [KeyName] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_PaymentParameter] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PermissionGroup] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_PermissionGroup] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PermissionGroupRole] (
    [GroupID] uniqueidentifier NOT NULL,
    [RoleID] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_m_PermissionGroupRole] PRIMARY KEY ([GroupID], [RoleID])
)
GO
CREATE TABLE [dbo].[m_PermissionLogin] (
    [UserName] nvarchar(128) NOT NULL,
    [Password] nvarchar(max) NULL,
    [Fullname] nvarchar(max) NULL,
    [IsCashier] bit NULL,
    [IsAdmin] bit NULL,
    [NeedChangePassword] bit NULL,
    [Img] nvarchar(max) NULL,
    [LastLogin] datetime NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_PermissionLogin] PRIMARY KEY ([UserName])
)
GO
CREATE TABLE [dbo].[m_PermissionLoginGroup] (
    [UserName] nvarchar(128) NOT NULL,
    [GroupID] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_m_PermissionLoginGroup] PRIMARY KEY ([UserName], [GroupID])
)
GO
CREATE TABLE [dbo].[m_PermissionLoginSite] (
    [Username] nvarchar(128) NOT NULL,
    [SiteID] uniqueidentifier NOT NULL,
    [Inactive] bit NULL,
    CONSTRAINT [PK_m_PermissionLoginSite] PRIMARY KEY ([Username], [SiteID])
)
GO
CREATE TABLE [dbo].[m_PermissionMenu] (
    [ID] uniqueidentifier NOT NULL,
    [ParentID] uniqueidentifier NULL,
    [RoleID] uniqueidentifier NULL,
    [Name] nvarchar(max) NULL,
    [Url] nvarchar(max) NULL,
    [Controller] nvarchar(max) NULL,
    [Sort] int NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_PermissionMenu] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PermissionRole] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_PermissionRole] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Position] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Position] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Profile] (
    [ID] uniqueidentifier NOT NULL,
    [ProfileCode] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [IdentityCard] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Profile] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ProfileLevel] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ProfileLevel] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ProfilePaymentMethod] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [ProfileID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ProfilePaymentMethod] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Promotion] (
    [ID] uniqueidentifier NOT NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Promotion] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PromotionLink] (
    [ID] uniqueidentifier NOT NULL,
    [ProfileLevelID] uniqueidentifier NULL,
    [ServiceRateID] uniqueidentifier NULL,
    [PromotionID] uniqueidentifier NULL,
    [ServiceID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_PromotionLink] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_PromotionLinkProfile] (
    [ID] uniqueidentifier NOT NULL,
    [PromotionLinkID] uniqueidentifier NULL,
    [ProfileID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_PromotionLinkProfile] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Promotion_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [PromotionID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    CONSTRAINT [PK_m_Promotion_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Region] (
    [ID] uniqueidentifier NOT NULL,
    [Code] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Region] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Region_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [RegionID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    CONSTRAINT [PK_m_Region_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Seat] (
    [ID] uniqueidentifier NOT NULL,
    [SeatCode] nvarchar(max) NULL,
    [SeatNumber] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [SeatType] nvarchar(max) NULL,
    [ZoneID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdateBy] nvarchar(max) NULL,
    [UpdateDate] datetime NULL,
    CONSTRAINT [PK_m_Seat] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Service] (
    [TempName] nvarchar(max) NULL,
    [ID] uniqueidentifier NOT NULL,
    [ServiceCode] nvarchar(max) NULL,
    [AdjustServiceCode] nvarchar(max) NULL,
    [SiteID] uniqueidentifier NULL,
    [ServiceGroupID] uniqueidentifier NULL,
    [ServiceSubGroupID] uniqueidentifier NULL,
    [Type] nvarchar(max) NULL,
    [CardType] nvarchar(max) NULL,
    [ServiceType] nvarchar(max) NULL,
    [IsGroup] bit NULL,
    [IsCaptured] bit NULL,
    [IsShownImage] bit NULL,
    [IsDeposit] bit NULL,
    [IsAR] bit NULL,
    [ARAccountNo] nvarchar(max) NULL,
    [SaleQuantityPOS] int NULL,
    [SaleQuantityB2C] int NULL,
    [SaleQuantityB2B] int NULL,
    [DailyQuantity] int NULL,
    [TotalQuantity] int NULL,
    [NumberOfExpirationDay] int NULL,
    [OnlineSale] bit NULL,
    [OfflineSale] bit NULL,
    [ServiceFilter] nvarchar(max) NULL,
    [SelectedSeat] bit NULL,
    [IsSym] bit NULL,
    [Image] varbinary(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    [ZenvovanCode] nvarchar(max) NULL,
    CONSTRAINT [PK_m_Service] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceAllocated] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [ZoneID] uniqueidentifier NULL,
    [Rate] decimal(18,2) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceAllocated] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceGenerate] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [Type] nvarchar(max) NULL,
    [Rate] decimal(18,2) NULL,
    [UDFFunction] nvarchar(max) NULL,
    [OriginServiceID] uniqueidentifier NULL,
    [RateOrder] int NOT NULL,
    [CalculationType] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceGenerate] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceGroup] (
    [ID] uniqueidentifier NOT NULL,
    [GroupCode] nvarchar(max) NULL,
    [Type] nvarchar(max) NULL,
    [Sequence] int NULL,
    [Inactive] bit NULL,
    [SiteID] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceGroup] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceGroup_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [LangCode] nvarchar(max) NULL,
    [ServiceGroupID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceGroup_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServicePackage] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [ServiceRateID] uniqueidentifier NULL,
    [UnitQuantity] int NULL,
    [UnitPrice] decimal(18,2) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServicePackage] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceQuantityDaily] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceID] uniqueidentifier NULL,
    [ApplyDate] datetime NULL,
    [SaleQuantityPOS] int NULL,
    [SaleQuantityB2C] int NULL,
    [SaleQuantityB2B] int NULL,
    [DailyQuantity] int NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceQuantityDaily] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceRate] (
    [ID] uniqueidentifier NOT NULL,
    [IndexingRequire] bit NULL,
    [PriceFrom] decimal(18,2) NOT NULL,
    [CurrencyCode] nvarchar(max) NULL,
    [PublicWeekendNetPrice] decimal(18,2) NULL,
    [PublicNetPrice] decimal(18,2) NOT NULL,
    [IncludedTaxes] bit NULL,
    [SortIndex] int NULL,
    [NotifyQueryDR] nvarchar(max) NULL,
    [PoolUnit] nvarchar(max) NULL,
    [DisplayObject] nvarchar(max) NULL,
    [DayOfWeek] nvarchar(max) NULL,
    [EndDate] datetime NOT NULL,
    [StartDate] datetime NOT NULL,
    [SiteID] uniqueidentifier NULL,
    [Image] varbinary(max) NULL,
    [ImageType] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceRate] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceRateDaily] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceRateID] uniqueidentifier NULL,
    [ApplyDate] datetime NULL,
    [IncludeTaxes] bit NOT NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [RateType] int NOT NULL,
    [SellPrice] decimal(18,2) NOT NULL,
    [IndexingRequire] tinyint NOT NULL,
    [StopSell] bit NULL,
    [StopPromotion] bit NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceRateDaily] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceRate_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [Description] nvarchar(max) NULL,
    [LangCode] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [ServiceRateID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceRate_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceSubGroup] (
    [ID] uniqueidentifier NOT NULL,
    [ServiceGroupID] uniqueidentifier NULL,
    [SubGroupCode] nvarchar(max) NULL,
    [Sequence] int NULL,
    [SiteID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceSubGroup] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ServiceSubGroup_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [LangCode] nvarchar(max) NULL,
    [ServiceSubGroupID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_ServiceSubGroup_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Service_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [LangCode] nvarchar(max) NULL,
    [ServiceID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Service_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Site] (
    [ID] uniqueidentifier NOT NULL,
    [SiteCode] nvarchar(max) NULL,
    [Email] nvarchar(max) NULL,
    [FeaturedBoosts] int NOT NULL,
    [Hotline] nvarchar(max) NULL,
    [Lat] decimal(18,6) NOT NULL,
    [Lng] decimal(18,6) NOT NULL,
    [LogoUrl] nvarchar(max) NULL,
    [PhoneNum] nvarchar(max) NULL,
    [StarRanking] decimal(18,2) NOT NULL,
    [SiteSettingID] uniqueidentifier NULL,
    [BookingCount] int NULL,
    [ViewCount] int NULL,
    [LastBookingCreated] datetime NULL,
    [PriceFrom] decimal(18,2) NOT NULL,
    [CurrencyCode] nvarchar(max) NULL,
    [OtherRefLink1] nvarchar(max) NULL,
    [OtherRefLink2] nvarchar(max) NULL,
    [SaleContacts] nvarchar(max) NULL,
    [SalePhoneNums] nvarchar(max) NULL,
    [WardID] uniqueidentifier NULL,
    [DistrictID] uniqueidentifier NULL,
    [CityID] uniqueidentifier NULL,
    [ServerName] nvarchar(max) NULL,
    [DatabaseName] nvarchar(max) NULL,
    [Username] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    [ShortName] nvarchar(max) NULL,
    [CompanyName] nvarchar(max) NULL,
    [BusinessType] nvarchar(max) NULL,
    [GroupStar] nvarchar(max) NULL,
    CONSTRAINT [PK_m_Site] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SiteSetting] (
    [ID] uniqueidentifier NOT NULL,
    [OpenTime] nvarchar(max) NULL,
    [InfoEmail] nvarchar(max) NULL,
    [NotifyBCCEmail] nvarchar(max) NULL,
    [NotifyCCEmail] nvarchar(max) NULL,
    [DistanceToAirport] decimal(18,2) NULL,
    [DistanceToCenter] decimal(18,2) NULL,
    [MinuteToAirPort] decimal(18,2) NULL,
    [MinuteToCenter] decimal(18,2) NULL,
    [CurrencyCode] nvarchar(max) NULL,
    [Weekend] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SiteSetting] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SiteSettingGateway] (
    [ID] uniqueidentifier NOT NULL,
    [SiteSettingID] uniqueidentifier NULL,
    [PaymentGatewayID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SiteSettingGateway] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SiteSetting_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [LangCode] nvarchar(max) NULL,
    [SitePolicy] nvarchar(max) NULL,
    [PaymentPolicy] nvarchar(max) NULL,
    [SiteSettingID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SiteSetting_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Site_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [Address] nvarchar(max) NULL,
    [City] nvarchar(max) NULL,
    [Country] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [LangCode] nvarchar(max) NULL,
    [Location] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [SiteID] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Site_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SyncActivityLastLog] (
    [ID] uniqueidentifier NOT NULL,
    [TableName] nvarchar(max) NULL,
    [TableID] uniqueidentifier NULL,
    [SiteID] uniqueidentifier NULL,
    [ActivityDate] datetime NULL,
    [ActivityGroup] uniqueidentifier NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SyncActivityLastLog] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SyncActivityLog] (
    [ID] uniqueidentifier NOT NULL,
    [TableID] uniqueidentifier NULL,
    [TableName] nvarchar(max) NULL,
    [SyncActivityLastLogID] uniqueidentifier NULL,
    [SiteID] uniqueidentifier NULL,
    [Status] nvarchar(max) NULL,
    [SyncType] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SyncActivityLog] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SyncActivityLogDetail] (
    [ID] uniqueidentifier NOT NULL,
    [SyncActivityLogID] uniqueidentifier NULL,
    [TableName] nvarchar(max) NULL,
    [DataID] nvarchar(max) NULL,
    [Status] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SyncActivityLogDetail] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SyncByTable] (
    [ID] uniqueidentifier NOT NULL,
    [Seq] int NULL,
    [TableName] nvarchar(max) NULL,
    [TableFK] nvarchar(max) NULL,
    [TableSelect] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsHaveSiteID] bit NULL,
    [GroupBy] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SyncByTable] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SyncByTableRef] (
    [ID] uniqueidentifier NOT NULL,
    [SyncByTableID] uniqueidentifier NULL,
    [TableName] nvarchar(max) NULL,
    [WherePart] nvarchar(max) NULL,
    [JoinPart] nvarchar(max) NULL,
    [Seq] int NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SyncByTableRef] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SystemConfig] (
    [ID] uniqueidentifier NOT NULL,
    [ConfigKey] nvarchar(max) NULL,
    [ConfigValue] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SystemConfig] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_SystemInfo] (
    [ID] uniqueidentifier NOT NULL,
    [KeyName] nvarchar(max) NULL,
    [KeyValue] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Status] bit NULL,
    [IsAllowEdit] bit NULL,
    [Inactive] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_SystemInfo] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Voucher] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [IssuedDate] datetime NULL,
    [ExpirationDate] datetime NULL,
    [Quantity] int NULL,
    [DiscountRate] decimal(18,2) NULL,
    [DiscountAmount] decimal(18,2) NULL,
    [Description] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_Voucher] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_VoucherDetail] (
    [ID] uniqueidentifier NOT NULL,
    [VoucherID] uniqueidentifier NULL,
    [VoucherCode] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    CONSTRAINT [PK_m_VoucherDetail] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Ward] (
    [ID] uniqueidentifier NOT NULL,
    [Code] nvarchar(max) NULL,
    [DistrictID] uniqueidentifier NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Ward] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Ward_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [WardID] uniqueidentifier NULL,
    [LangCode] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    CONSTRAINT [PK_m_Ward_i18n] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Zone] (
    [ID] uniqueidentifier NOT NULL,
    [ZoneCode] nvarchar(max) NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [SiteID] uniqueidentifier NULL,
    [ZoneService] nvarchar(max) NULL,
    [ZoneTypeID] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdateDate] datetime NULL,
    CONSTRAINT [PK_m_Zone] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_ZoneType] (
    [ID] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Type] int NULL,
    [Inactive] bit NULL,
    [IsDelete] bit NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedDate] datetime NULL,
    CONSTRAINT [PK_m_ZoneType] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[m_Zone_i18n] (
    [ID] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [LangCode] nvarchar(max) NULL,
    [ZoneID] uniqueidentifier NULL,
    [Description] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    CONSTRAINT [PK_m_Zone_i18n] PRIMARY KEY ([ID])
)
GO
-- END TABLES
