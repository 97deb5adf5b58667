-- BEGIN TABLES
CREATE TABLE [dbo].[Booking] (
    [ID] uniqueidentifier NOT NULL,
    [BookingCode] nvarchar(max) NULL,
    [BookingStatus] nvarchar(max) NULL,
    [Channel] nvarchar(max) NULL,
    [CheckinDate] datetime NULL,
    [SiteID] uniqueidentifier NULL,
    [ProfileID] uniqueidentifier NULL,
    [TotalAmount] decimal(18,2) NULL,
    CONSTRAINT [PK_Booking] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[BookingDetail] (
    [ID] uniqueidentifier NOT NULL,
    [BookingID] uniqueidentifier NULL,
    [InvoiceID] uniqueidentifier NULL,
    [ServiceID] uniqueidentifier NULL,
    [ServiceRateID] uniqueidentifier NULL,
    [SaleDate] datetime NULL,
    [Quantity] int NULL,
    [Price] decimal(18,2) NULL,
    [Amount] decimal(18,2) NULL,
    [Channel] nvarchar(max) NULL,
    [SiteCode] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    CONSTRAINT [PK_BookingDetail] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[BookingPayment] (
    [ID] uniqueidentifier NOT NULL,
    [BookingID] uniqueidentifier NULL,
    [Amount] decimal(18,2) NULL,
    CONSTRAINT [PK_BookingPayment] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[Invoice] (
    [ID] uniqueidentifier NOT NULL,
    [InvoiceCode] nvarchar(max) NULL,
    [InvoiceDate] datetime NULL,
    [SessionID] uniqueidentifier NULL,
    [TotalMoney] decimal(18,2) NULL,
    [DiscountAmount] decimal(18,2) NULL,
    [PaidAmount] decimal(18,2) NULL,
    [SiteCode] nvarchar(max) NULL,
    CONSTRAINT [PK_Invoice] PRIMARY KEY ([ID])
)
GO
CREATE TABLE [dbo].[Session] (
    [ID] uniqueidentifier NOT NULL,
    [StartTime] datetime NULL,
    [EndTime] datetime NULL,
    [SiteCode] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    CONSTRAINT [PK_Session] PRIMARY KEY ([ID])
)
GO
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
    [TaxNo] nvarchar(max) NULL,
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
-- Seed rows: languages, the two sites, the admin user and the menu (sign-in and shell)
INSERT INTO [dbo].[m_Language] ([ID], [LangCode], [Title], [Inactive], [IsDelete], [CreatedDate]) VALUES
    ('A13B4FE2-ECD2-5AB1-9D7F-6D6C7C0A4CFC', N'vi', N'Tiếng Việt', 0, 0, '2024-01-01'),
    ('9C013345-2102-51FA-99CE-B2D3B2F56EC1', N'en', N'English', 0, 0, '2024-01-02')
INSERT INTO [dbo].[m_Site] ([ID], [SiteCode], [FeaturedBoosts], [Lat], [Lng], [StarRanking], [PriceFrom], [ServerName], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('6F1B2C3D-0000-4000-8000-000000000001', N'HCM01', 0, 10.776900, 106.700900, 0, 0, N'http://127.0.0.1:8090', 0, 0, N'admin', '2024-01-01'),
    ('6F1B2C3D-0000-4000-8000-000000000002', N'HN01', 0, 21.028500, 105.854200, 0, 0, N'http://127.0.0.1:8090', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_Site_i18n] ([ID], [SiteID], [LangCode], [Title], [IsDelete]) VALUES
    ('CB204A36-FBA8-57A5-AA5F-F1B4F54EA18F', '6F1B2C3D-0000-4000-8000-000000000001', N'vi', N'Khu vui chơi Sài Gòn', 0),
    ('5BFB023B-CF62-523D-87B1-75D2D99D2E5E', '6F1B2C3D-0000-4000-8000-000000000001', N'en', N'Saigon Park', 0),
    ('8863B71B-4448-5623-9134-B835976498AB', '6F1B2C3D-0000-4000-8000-000000000002', N'vi', N'Khu vui chơi Hà Nội', 0),
    ('3CB7CCBA-68E3-5655-87BB-0A745115DBAC', '6F1B2C3D-0000-4000-8000-000000000002', N'en', N'Hanoi Park', 0)
INSERT INTO [dbo].[m_PermissionLogin] ([UserName], [Password], [Fullname], [IsCashier], [IsAdmin], [NeedChangePassword], [Inactive], [IsDelete]) VALUES
    (N'admin', N'Admin@123', N'Quản trị viên', 1, 1, 0, 0, 0)
INSERT INTO [dbo].[m_PermissionLoginSite] ([Username], [SiteID], [Inactive]) VALUES
    (N'admin', '6F1B2C3D-0000-4000-8000-000000000001', 0),
    (N'admin', '6F1B2C3D-0000-4000-8000-000000000002', 0)
INSERT INTO [dbo].[m_PermissionGroup] ([ID], [Name], [Inactive], [IsDelete]) VALUES
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', N'Quản trị', 0, 0)
INSERT INTO [dbo].[m_PermissionLoginGroup] ([UserName], [GroupID]) VALUES
    (N'admin', '7DB4F7DE-5D77-5069-9DF4-37C3819C3886')
INSERT INTO [dbo].[m_PermissionRole] ([ID], [Name], [Inactive], [IsDelete]) VALUES
    ('3911993F-C63A-559C-AB29-87C61069B520', N'm_Site', 0, 0),
    ('42CD8C12-8D34-5A9D-B4C0-570FE12CC137', N'm_SiteSetting', 0, 0),
    ('70B7615A-DDF9-521B-88E9-7F47CEBC76E8', N'm_City', 0, 0),
    ('EC5869CC-01CC-5092-AFE0-518123AE77E3', N'm_Zone', 0, 0),
    ('CBAB0E17-8FC3-5973-8E3A-AA270A6CC110', N'm_ZoneType', 0, 0),
    ('27824924-F875-5DA0-9D87-8B8569F74C7D', N'm_Seat', 0, 0),
    ('724444E2-5D53-5C78-B90C-93C3614C69EC', N'm_ComputerShowImage', 0, 0),
    ('405CDAB1-0577-5700-8589-A2D200C80AB9', N'm_ComputerType', 0, 0),
    ('AA666964-BE6B-58C2-83AA-8DC7999216A6', N'm_ConfigServiceCamera', 0, 0),
    ('18019B1D-3349-5B83-8687-238D0BF46DFA', N'm_CardReader', 0, 0),
    ('DB7B7248-E217-581E-B487-15F85AAF8B00', N'm_Employee', 0, 0),
    ('6BA507B2-E559-520F-984C-662D6AE3645D', N'm_Department', 0, 0),
    ('25D61BDB-7F09-5DD1-9C58-56E81E398F18', N'm_Position', 0, 0),
    ('9F06EB43-E570-5839-8328-A0AB179715AE', N'm_Language', 0, 0),
    ('51B86CF2-1EE3-50F9-B3F9-A2CFF6941FD5', N'm_SystemInfo', 0, 0),
    ('A301CEDF-4941-5B07-8896-94BA9369BF0F', N'm_Member', 0, 0),
    ('8D306CC5-3F1D-5E52-A770-4880CC7012DC', N'm_ServiceRate', 0, 0),
    ('8238951A-F290-5207-8665-DB07FB504EC5', N'm_ServiceAllocated', 0, 0),
    ('BA747EDA-DE48-5E44-813C-0050A1FA3DC5', N'm_ServiceGenerate', 0, 0),
    ('C37F1ECA-A9EC-5FF5-AD51-09649008DCDF', N'm_EmailTemplate', 0, 0),
    ('8538A172-B290-525D-A975-0D724B20156D', N'm_ExchangeRate', 0, 0),
    ('513CBC62-22FB-52C7-BE32-96D1128F6107', N'm_FreeOfCharge', 0, 0),
    ('62901AD7-26EB-5353-97E5-65B4DE62904F', N'm_PaymentGateway', 0, 0),
    ('352A350E-BC81-5665-88B2-3E06EAD5487D', N'm_ProfilePaymentMethod', 0, 0),
    ('A01B2F05-8AAC-524C-BE9E-AD3982CF02D4', N'm_PromotionLink', 0, 0),
    ('71B57C22-4981-5C1E-97E2-8EF4750390F5', N'm_Voucher', 0, 0),
    ('DF926AF1-0A2E-5DE5-BD97-F81F8E50A977', N'm_SyncByTable', 0, 0),
    ('A504356A-40EC-5F1A-AAB2-9A7EB5B3875C', N'm_Sync', 0, 0),
    ('E2B030EE-9B17-5CCC-81E5-4AE48D30341E', N'rptRevByDetail', 0, 0),
    ('75DDFA8E-EB13-5359-877B-4B3555F0985F', N'rptRevSum', 0, 0),
    ('D34395A3-EB4E-5746-90DE-3B482A6ECABD', N'rptRevBySession', 0, 0),
    ('5BFF4AF9-A0EE-5FD4-B0FF-EBE55087EBB4', N'rptSumBookingB2B', 0, 0)
INSERT INTO [dbo].[m_PermissionGroupRole] ([GroupID], [RoleID]) VALUES
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '3911993F-C63A-559C-AB29-87C61069B520'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '42CD8C12-8D34-5A9D-B4C0-570FE12CC137'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '70B7615A-DDF9-521B-88E9-7F47CEBC76E8'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'EC5869CC-01CC-5092-AFE0-518123AE77E3'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'CBAB0E17-8FC3-5973-8E3A-AA270A6CC110'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '27824924-F875-5DA0-9D87-8B8569F74C7D'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '724444E2-5D53-5C78-B90C-93C3614C69EC'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '405CDAB1-0577-5700-8589-A2D200C80AB9'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'AA666964-BE6B-58C2-83AA-8DC7999216A6'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '18019B1D-3349-5B83-8687-238D0BF46DFA'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'DB7B7248-E217-581E-B487-15F85AAF8B00'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '6BA507B2-E559-520F-984C-662D6AE3645D'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '25D61BDB-7F09-5DD1-9C58-56E81E398F18'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '9F06EB43-E570-5839-8328-A0AB179715AE'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '51B86CF2-1EE3-50F9-B3F9-A2CFF6941FD5'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'A301CEDF-4941-5B07-8896-94BA9369BF0F'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '8D306CC5-3F1D-5E52-A770-4880CC7012DC'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '8238951A-F290-5207-8665-DB07FB504EC5'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'BA747EDA-DE48-5E44-813C-0050A1FA3DC5'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'C37F1ECA-A9EC-5FF5-AD51-09649008DCDF'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '8538A172-B290-525D-A975-0D724B20156D'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '513CBC62-22FB-52C7-BE32-96D1128F6107'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '62901AD7-26EB-5353-97E5-65B4DE62904F'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '352A350E-BC81-5665-88B2-3E06EAD5487D'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'A01B2F05-8AAC-524C-BE9E-AD3982CF02D4'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '71B57C22-4981-5C1E-97E2-8EF4750390F5'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'DF926AF1-0A2E-5DE5-BD97-F81F8E50A977'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'A504356A-40EC-5F1A-AAB2-9A7EB5B3875C'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'E2B030EE-9B17-5CCC-81E5-4AE48D30341E'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '75DDFA8E-EB13-5359-877B-4B3555F0985F'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', 'D34395A3-EB4E-5746-90DE-3B482A6ECABD'),
    ('7DB4F7DE-5D77-5069-9DF4-37C3819C3886', '5BFF4AF9-A0EE-5FD4-B0FF-EBE55087EBB4')
INSERT INTO [dbo].[m_PermissionMenu] ([ID], [ParentID], [RoleID], [Name], [Url], [Controller], [Sort], [Inactive], [IsDelete]) VALUES
    ('E33431BD-A605-5736-B7D7-E30BE2FE4D87', NULL, NULL, N'Danh mục', NULL, NULL, 0, 0, 0),
    ('16EDB11F-6E9B-5FD2-A8CA-32B040932B56', NULL, NULL, N'Dịch vụ và giá', NULL, NULL, 1, 0, 0),
    ('E9065A3B-27E9-5A3F-A713-50A84FDD77C8', NULL, NULL, N'Bán hàng', NULL, NULL, 2, 0, 0),
    ('4AA2A9E9-035B-530C-AB8D-3A77EFE0A0C2', NULL, NULL, N'Đồng bộ', NULL, NULL, 3, 0, 0),
    ('584F9855-A5DB-5E23-91E3-E6B0A8387057', NULL, NULL, N'Báo cáo', NULL, NULL, 4, 0, 0),
    ('718CB1BC-4F35-528A-8BBD-885ADE09463C', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '3911993F-C63A-559C-AB29-87C61069B520', N'Site', N'/m_Site/Index', N'm_Site', 10, 0, 0),
    ('B5D3D85A-C4AE-5D61-8E2A-448280ABF453', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '3911993F-C63A-559C-AB29-87C61069B520', N'Danh sách site', N'/m_Site/m_SiteList', N'm_Site', 11, 0, 0),
    ('E90C1886-7D76-5900-A9E4-436BF3EE5925', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '42CD8C12-8D34-5A9D-B4C0-570FE12CC137', N'Cấu hình site', N'/m_SiteSetting/Index', N'm_SiteSetting', 12, 0, 0),
    ('3404A9AE-2E8B-597D-95D0-959FACECE5F4', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '70B7615A-DDF9-521B-88E9-7F47CEBC76E8', N'Tỉnh/thành phố', N'/m_City/Index', N'm_City', 13, 0, 0),
    ('7CF995C5-1208-51D5-A279-5362DF4139B0', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', 'EC5869CC-01CC-5092-AFE0-518123AE77E3', N'Khu vực', N'/m_Zone/Index', N'm_Zone', 14, 0, 0),
    ('A0933FF6-5F94-52ED-878C-E5B3CB8251A5', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', 'CBAB0E17-8FC3-5973-8E3A-AA270A6CC110', N'Loại khu vực', N'/m_ZoneType/Index', N'm_ZoneType', 15, 0, 0),
    ('0FB4FE7C-86C4-5E68-8CF9-E3583E6491BE', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '27824924-F875-5DA0-9D87-8B8569F74C7D', N'Ghế', N'/m_Seat/Index', N'm_Seat', 16, 0, 0),
    ('89C6AA68-3507-5788-8058-A2C4F4E1F867', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '724444E2-5D53-5C78-B90C-93C3614C69EC', N'Hình ảnh máy', N'/m_ComputerShowImage/Index', N'm_ComputerShowImage', 17, 0, 0),
    ('FD13EFAA-BB24-5F40-A6EF-B9D3A17F3CEA', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '405CDAB1-0577-5700-8589-A2D200C80AB9', N'Loại máy', N'/m_ComputerType/Index', N'm_ComputerType', 18, 0, 0),
    ('54C5EA7C-B225-56AA-9BC2-BBA356268E5F', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', 'AA666964-BE6B-58C2-83AA-8DC7999216A6', N'Camera dịch vụ', N'/m_ConfigServiceCamera/Index', N'm_ConfigServiceCamera', 19, 0, 0),
    ('6374A8A3-6721-5931-B594-1D2125EEC556', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '18019B1D-3349-5B83-8687-238D0BF46DFA', N'Đầu đọc thẻ', N'/m_CardReader/Index', N'm_CardReader', 20, 0, 0),
    ('D11DF99E-0888-59F1-AD1D-F79F77175E2F', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', 'DB7B7248-E217-581E-B487-15F85AAF8B00', N'Nhân viên', N'/m_Employee/Index', N'm_Employee', 21, 0, 0),
    ('92468BBD-350A-5543-BEFA-E7E20FAC12DE', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '6BA507B2-E559-520F-984C-662D6AE3645D', N'Phòng ban', N'/m_Department/Index', N'm_Department', 22, 0, 0),
    ('6569EE8A-650E-5024-A247-05AB7448437D', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '25D61BDB-7F09-5DD1-9C58-56E81E398F18', N'Chức vụ', N'/m_Position/Index', N'm_Position', 23, 0, 0),
    ('96F47926-697B-5740-A0DD-0FA9B9BF08A3', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '9F06EB43-E570-5839-8328-A0AB179715AE', N'Ngôn ngữ', N'/m_Language/Index', N'm_Language', 24, 0, 0),
    ('55D4CC9D-99FD-5D36-BC33-177F2DA1FF91', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', '51B86CF2-1EE3-50F9-B3F9-A2CFF6941FD5', N'Thông tin hệ thống', N'/m_SystemInfo/Index', N'm_SystemInfo', 25, 0, 0),
    ('AAAFAD37-D20B-5F34-ACCD-6F81AD0812A1', 'E33431BD-A605-5736-B7D7-E30BE2FE4D87', 'A301CEDF-4941-5B07-8896-94BA9369BF0F', N'Thành viên', N'/m_Member/Index', N'm_Member', 26, 0, 0),
    ('34823C99-0B7D-56D0-B613-A43A952FDF9D', '16EDB11F-6E9B-5FD2-A8CA-32B040932B56', '8D306CC5-3F1D-5E52-A770-4880CC7012DC', N'Giá dịch vụ', N'/m_ServiceRate/Index', N'm_ServiceRate', 27, 0, 0),
    ('A7DC856C-B306-5A7D-AE13-859FB09EC4FC', '16EDB11F-6E9B-5FD2-A8CA-32B040932B56', '8238951A-F290-5207-8665-DB07FB504EC5', N'Phân bổ dịch vụ', N'/m_ServiceAllocated/Index', N'm_ServiceAllocated', 28, 0, 0),
    ('D1F132F9-42D7-5644-9A16-B13A48CE47FB', '16EDB11F-6E9B-5FD2-A8CA-32B040932B56', 'BA747EDA-DE48-5E44-813C-0050A1FA3DC5', N'Phí phát sinh', N'/m_ServiceGenerate/Index', N'm_ServiceGenerate', 29, 0, 0),
    ('B732C6CA-4D44-5DA5-B5D9-F6DCBED87BF9', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', 'C37F1ECA-A9EC-5FF5-AD51-09649008DCDF', N'Mẫu e-mail', N'/m_EmailTemplate/Index', N'm_EmailTemplate', 30, 0, 0),
    ('A2A7CA2B-65F3-5C02-A710-A613B38A14D8', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', '8538A172-B290-525D-A975-0D724B20156D', N'Tỷ giá', N'/m_ExchangeRate/Index', N'm_ExchangeRate', 31, 0, 0),
    ('08DDD506-5B59-55D9-9AD8-B35BD84885E0', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', '513CBC62-22FB-52C7-BE32-96D1128F6107', N'Miễn phí', N'/m_FreeOfCharge/Index', N'm_FreeOfCharge', 32, 0, 0),
    ('0A3F5F98-BF0E-507E-8FBA-FF5EC19A0867', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', '62901AD7-26EB-5353-97E5-65B4DE62904F', N'Cổng thanh toán', N'/m_PaymentGateway/Index', N'm_PaymentGateway', 33, 0, 0),
    ('E0388D65-52D0-5612-A6B8-71837D93EA35', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', '352A350E-BC81-5665-88B2-3E06EAD5487D', N'Phương thức thanh toán', N'/m_ProfilePaymentMethod/Index', N'm_ProfilePaymentMethod', 34, 0, 0),
    ('E02E863B-80F6-517A-A56C-7005333668A9', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', 'A01B2F05-8AAC-524C-BE9E-AD3982CF02D4', N'Khuyến mãi', N'/m_PromotionLink/Index', N'm_PromotionLink', 35, 0, 0),
    ('322745A8-A183-5DCB-8B47-23D24484F083', 'E9065A3B-27E9-5A3F-A713-50A84FDD77C8', '71B57C22-4981-5C1E-97E2-8EF4750390F5', N'Voucher', N'/m_Voucher/Index', N'm_Voucher', 36, 0, 0),
    ('9F37ACC8-98F3-5A0A-BCA0-111D5C0C13BC', '4AA2A9E9-035B-530C-AB8D-3A77EFE0A0C2', 'DF926AF1-0A2E-5DE5-BD97-F81F8E50A977', N'Bảng đồng bộ', N'/m_SyncByTable/Index', N'm_SyncByTable', 37, 0, 0),
    ('5D365CE0-3111-5538-9671-F44FBDF91A2A', '4AA2A9E9-035B-530C-AB8D-3A77EFE0A0C2', 'A504356A-40EC-5F1A-AAB2-9A7EB5B3875C', N'Lịch sử đồng bộ', N'/m_Sync/Index', N'm_Sync', 38, 0, 0),
    ('61C844FC-3BDF-51FF-BBD7-40D0F3C8D36F', '4AA2A9E9-035B-530C-AB8D-3A77EFE0A0C2', 'A504356A-40EC-5F1A-AAB2-9A7EB5B3875C', N'Đồng bộ mới', N'/m_Sync/Create', N'm_Sync', 39, 0, 0),
    ('034A34CD-EBD6-5F1B-A21B-A621DDEE7D3B', '584F9855-A5DB-5E23-91E3-E6B0A8387057', 'E2B030EE-9B17-5CCC-81E5-4AE48D30341E', N'Doanh thu chi tiết', N'/rptRevByDetail/Index', N'rptRevByDetail', 40, 0, 0),
    ('EBBD4873-C0AD-5D24-BF25-CB16A7F06A79', '584F9855-A5DB-5E23-91E3-E6B0A8387057', '75DDFA8E-EB13-5359-877B-4B3555F0985F', N'Doanh thu tổng hợp', N'/rptRevSum/Index', N'rptRevSum', 41, 0, 0),
    ('599F709B-9039-5091-AA18-604D83D6F23A', '584F9855-A5DB-5E23-91E3-E6B0A8387057', 'D34395A3-EB4E-5746-90DE-3B482A6ECABD', N'Doanh thu theo ca', N'/rptRevBySession/Index', N'rptRevBySession', 42, 0, 0),
    ('615C0EDC-ABF0-50E3-9999-AD36FB50E5EE', '584F9855-A5DB-5E23-91E3-E6B0A8387057', '5BFF4AF9-A0EE-5FD4-B0FF-EBE55087EBB4', N'Booking B2B', N'/rptSumBookingB2B/Index', N'rptSumBookingB2B', 43, 0, 0)
GO
-- Seed rows: staff, departments, positions, members, languages and system info
INSERT INTO [dbo].[m_EmployeeGroup] ([ID], [Name], [Inactive], [IsDelete]) VALUES
    ('E7A50001-0000-4000-8000-000000000001', N'Nhóm văn phòng', 0, 0),
    ('E7A50001-0000-4000-8000-000000000002', N'Nhóm vận hành', 0, 0)
INSERT INTO [dbo].[m_EmployeeType] ([ID], [Name], [Inactive], [IsDelete]) VALUES
    ('E7A50002-0000-4000-8000-000000000001', N'Chính thức', 0, 0),
    ('E7A50002-0000-4000-8000-000000000002', N'Thời vụ', 0, 0)
INSERT INTO [dbo].[m_MealShift] ([ID], [Name], [Inactive], [IsDelete]) VALUES
    ('E7A50003-0000-4000-8000-000000000001', N'Ca trưa', 0, 0),
    ('E7A50003-0000-4000-8000-000000000002', N'Ca tối', 0, 0)
INSERT INTO [dbo].[m_Profile] ([ID], [ProfileCode], [Name], [Inactive], [IsDelete]) VALUES
    ('E7A50004-0000-4000-8000-000000000001', N'PRF-MEMBER', N'Khách thành viên', 0, 0)
INSERT INTO [dbo].[m_City] ([ID], [Code], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('E7A50005-0000-4000-8000-000000000001', N'MB-HCM', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_City_i18n] ([ID], [CityID], [LangCode], [Name], [IsDelete]) VALUES
    ('E7A50005-0000-4000-8000-000000000011', 'E7A50005-0000-4000-8000-000000000001', N'vi', N'Thành phố Hồ Chí Minh', 0)
INSERT INTO [dbo].[m_District] ([ID], [Code], [CityID], [Inactive], [IsDelete]) VALUES
    ('E7A50006-0000-4000-8000-000000000001', N'MB-Q1', 'E7A50005-0000-4000-8000-000000000001', 0, 0)
INSERT INTO [dbo].[m_District_i18n] ([ID], [DistrictID], [LangCode], [Name]) VALUES
    ('E7A50006-0000-4000-8000-000000000011', 'E7A50006-0000-4000-8000-000000000001', N'vi', N'Quận 1')
INSERT INTO [dbo].[m_Ward] ([ID], [Code], [DistrictID], [Inactive], [IsDelete]) VALUES
    ('E7A50007-0000-4000-8000-000000000001', N'MB-BN', 'E7A50006-0000-4000-8000-000000000001', 0, 0)
INSERT INTO [dbo].[m_Ward_i18n] ([ID], [WardID], [LangCode], [Name]) VALUES
    ('E7A50007-0000-4000-8000-000000000011', 'E7A50007-0000-4000-8000-000000000001', N'vi', N'Phường Bến Nghé')
INSERT INTO [dbo].[m_Member] ([ID], [Fullname], [Gender], [Address], [BirthDay], [Email], [CellPhone], [CardIssueCount], [WardID], [IdentityCard], [MemberType], [ProfileID], [Username], [Password], [CreatedBy], [CreatedDate], [IsDelete]) VALUES
    ('E7A50008-0000-4000-8000-000000000001', N'Nguyễn Văn Thành Viên', N'Nam', N'1 Lê Lợi', '1990-05-20', N'member1@example.com', N'0901000001', 1, 'E7A50007-0000-4000-8000-000000000001', N'079090000001', N'Gold', 'E7A50004-0000-4000-8000-000000000001', N'member1', N'secret1', N'admin', '2024-01-01', 0),
    ('E7A50008-0000-4000-8000-000000000002', N'Trần Thị Không Phường', N'Nữ', N'2 Hai Bà Trưng', '1995-12-01', N'member2@example.com', N'0901000002', 0, '00000000-0000-0000-0000-000000000000', N'079095000002', N'Silver', NULL, N'member2', N'secret2', N'admin', '2024-01-02', 0)
GO
-- Seed rows: revenue reports (detail, summary, by session, B2B booking summary)
CREATE PROCEDURE [dbo].[rpt_rev_detail] @P_ServiceRateID nvarchar(50), @P_ServiceSubGroupID nvarchar(50), @P_FROMDATE datetime, @P_TODATE datetime, @P_CASHIER nvarchar(128), @P_SiteCode nvarchar(50), @P_Channel nvarchar(50)
AS
SELECT d.SaleDate, i.InvoiceCode, b.BookingCode, sg.Title AS ServiceSubGroupName, s.ServiceCode, sn.Title AS ServiceName, rn.Title AS RateName,
       d.Quantity, d.Price, d.Amount, d.Channel, d.CreatedBy AS Cashier, l.Fullname AS CashierName
FROM [dbo].[BookingDetail] d
JOIN [dbo].[m_Site] si ON si.SiteCode = d.SiteCode
LEFT JOIN [dbo].[Invoice] i ON i.ID = d.InvoiceID
LEFT JOIN [dbo].[Booking] b ON b.ID = d.BookingID
LEFT JOIN [dbo].[m_Service] s ON s.ID = d.ServiceID
LEFT JOIN [dbo].[m_Service_i18n] sn ON sn.ServiceID = s.ID AND sn.LangCode = N'vi'
LEFT JOIN [dbo].[m_ServiceSubGroup_i18n] sg ON sg.ServiceSubGroupID = s.ServiceSubGroupID AND sg.LangCode = N'vi'
LEFT JOIN [dbo].[m_ServiceRate] r ON r.ID = d.ServiceRateID
LEFT JOIN [dbo].[m_ServiceRate_i18n] rn ON rn.ServiceRateID = r.ID AND rn.LangCode = N'vi'
LEFT JOIN [dbo].[m_PermissionLogin] l ON l.UserName = d.CreatedBy
WHERE si.SiteCode = @P_SiteCode
  AND d.SaleDate >= @P_FROMDATE AND d.SaleDate < DATEADD(DAY, 1, @P_TODATE)
  AND (ISNULL(@P_CASHIER, N'') = N'' OR d.CreatedBy = @P_CASHIER)
  AND (ISNULL(@P_Channel, N'') = N'' OR d.Channel = @P_Channel)
  AND (ISNULL(@P_ServiceRateID, N'') = N'' OR CAST(r.ID AS nvarchar(50)) = @P_ServiceRateID)
  AND (ISNULL(@P_ServiceSubGroupID, N'') = N'' OR CAST(s.ServiceSubGroupID AS nvarchar(50)) = @P_ServiceSubGroupID)
ORDER BY d.SaleDate, i.InvoiceCode
GO
CREATE PROCEDURE [dbo].[rpt_rev_sum] @p_ServiceRateID nvarchar(50), @p_ServiceSubGroupID nvarchar(50), @P_FROMDATE datetime, @P_TODATE datetime, @P_CASHIER nvarchar(128), @P_SITECODE nvarchar(50), @P_Channel nvarchar(50)
AS
SELECT sg.Title AS ServiceSubGroupName, s.ServiceCode, sn.Title AS ServiceName, d.Price,
       CAST(SUM(d.Quantity) AS int) AS Quantity, CAST(SUM(d.Amount) AS decimal(18,2)) AS Amount
FROM [dbo].[BookingDetail] d
JOIN [dbo].[m_Site] si ON si.SiteCode = d.SiteCode
LEFT JOIN [dbo].[m_Service] s ON s.ID = d.ServiceID
LEFT JOIN [dbo].[m_Service_i18n] sn ON sn.ServiceID = s.ID AND sn.LangCode = N'vi'
LEFT JOIN [dbo].[m_ServiceSubGroup_i18n] sg ON sg.ServiceSubGroupID = s.ServiceSubGroupID AND sg.LangCode = N'vi'
LEFT JOIN [dbo].[m_ServiceRate] r ON r.ID = d.ServiceRateID
WHERE si.SiteCode = @P_SITECODE
  AND d.SaleDate >= @P_FROMDATE AND d.SaleDate < DATEADD(DAY, 1, @P_TODATE)
  AND (ISNULL(@P_CASHIER, N'') = N'' OR d.CreatedBy = @P_CASHIER)
  AND (ISNULL(@P_Channel, N'') = N'' OR d.Channel = @P_Channel)
  AND (ISNULL(@p_ServiceRateID, N'') = N'' OR CAST(r.ID AS nvarchar(50)) = @p_ServiceRateID)
  AND (ISNULL(@p_ServiceSubGroupID, N'') = N'' OR CAST(s.ServiceSubGroupID AS nvarchar(50)) = @p_ServiceSubGroupID)
GROUP BY sg.Title, s.ServiceCode, sn.Title, d.Price
ORDER BY s.ServiceCode, d.Price
GO
CREATE PROCEDURE [dbo].[rpt_rev_by_session] @P_FROMDATE datetime, @P_TODATE datetime, @P_CASHIER nvarchar(128), @P_SITECODE nvarchar(50)
AS
SELECT se.CreatedBy AS Cashier, l.Fullname AS CashierName, se.StartTime, se.EndTime,
       CAST(COUNT(i.ID) AS int) AS InvoiceCount, CAST(ISNULL(SUM(i.TotalMoney), 0) AS decimal(18,2)) AS TotalAmount,
       CAST(ISNULL(SUM(i.DiscountAmount), 0) AS decimal(18,2)) AS DiscountAmount, CAST(ISNULL(SUM(i.PaidAmount), 0) AS decimal(18,2)) AS PaidAmount
FROM [dbo].[Session] se
JOIN [dbo].[m_Site] si ON si.SiteCode = se.SiteCode
LEFT JOIN [dbo].[Invoice] i ON i.SessionID = se.ID
LEFT JOIN [dbo].[m_PermissionLogin] l ON l.UserName = se.CreatedBy
WHERE si.SiteCode = @P_SITECODE
  AND se.StartTime >= @P_FROMDATE AND se.StartTime < DATEADD(DAY, 1, @P_TODATE)
  AND (ISNULL(@P_CASHIER, N'') = N'' OR se.CreatedBy = @P_CASHIER)
GROUP BY se.ID, se.CreatedBy, l.Fullname, se.StartTime, se.EndTime
ORDER BY se.StartTime
GO
CREATE PROCEDURE [dbo].[Rpt_Booking_Summary_Revenue_B2B] @ProfileCode nvarchar(128), @ProfileName nvarchar(500), @TaxNo nvarchar(50), @bookingStatus nvarchar(50), @startDate datetime, @endDate datetime, @siteId uniqueidentifier
AS
SELECT p.ProfileCode, p.Name AS ProfileName, p.TaxNo, CAST(COUNT(b.ID) AS int) AS BookingCount,
       CAST(SUM(ISNULL(b.TotalAmount, 0)) AS decimal(18,2)) AS TotalAmount,
       CAST(SUM(ISNULL(pay.Amount, 0)) AS decimal(18,2)) AS PaidAmount,
       CAST(SUM(ISNULL(b.TotalAmount, 0) - ISNULL(pay.Amount, 0)) AS decimal(18,2)) AS RemainAmount
FROM [dbo].[Booking] b
JOIN [dbo].[m_Profile] p ON p.ID = b.ProfileID
LEFT JOIN (SELECT BookingID, SUM(Amount) AS Amount FROM [dbo].[BookingPayment] GROUP BY BookingID) pay ON pay.BookingID = b.ID
WHERE b.SiteID = @siteId
  AND b.CheckinDate >= @startDate AND b.CheckinDate < DATEADD(DAY, 1, @endDate)
  AND (ISNULL(@ProfileCode, N'') = N'' OR p.ProfileCode = @ProfileCode)
  AND (ISNULL(@ProfileName, N'') = N'' OR p.Name = @ProfileName)
  AND (ISNULL(@TaxNo, N'') = N'' OR p.TaxNo = @TaxNo)
  AND (ISNULL(@bookingStatus, N'') = N'' OR b.BookingStatus = @bookingStatus)
GROUP BY p.ProfileCode, p.Name, p.TaxNo
ORDER BY p.ProfileCode
GO
INSERT INTO [dbo].[m_ServiceSubGroup] ([ID], [SubGroupCode], [SiteID], [Inactive], [IsDelete]) VALUES
    ('5E0B0000-0000-4000-8000-000000000001', N'RPT-VE', '6F1B2C3D-0000-4000-8000-000000000001', 0, 0)
INSERT INTO [dbo].[m_ServiceSubGroup_i18n] ([ID], [Title], [LangCode], [ServiceSubGroupID], [IsDelete]) VALUES
    ('5E0B0000-0000-4000-8000-000000000002', N'Vé vào cổng', N'vi', '5E0B0000-0000-4000-8000-000000000001', 0)
INSERT INTO [dbo].[m_Service] ([ID], [ServiceCode], [SiteID], [ServiceSubGroupID], [ServiceGroupID], [Inactive], [IsDelete]) VALUES
    ('5E0B0000-0000-4000-8000-000000000011', N'RPT-SV01', '6F1B2C3D-0000-4000-8000-000000000001', '5E0B0000-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000001', 0, 0)
INSERT INTO [dbo].[m_Service_i18n] ([ID], [Title], [LangCode], [ServiceID], [IsDelete]) VALUES
    ('5E0B0000-0000-4000-8000-000000000012', N'Vé người lớn', N'vi', '5E0B0000-0000-4000-8000-000000000011', 0)
INSERT INTO [dbo].[m_ServiceRate] ([ID], [PriceFrom], [CurrencyCode], [PublicNetPrice], [IncludedTaxes], [DayOfWeek], [StartDate], [EndDate], [SiteID], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5E0B0000-0000-4000-8000-000000000021', 100000, N'VND', 100000, 1, N'MON, TUE, WED, THU, FRI, SAT, SUN', '2024-01-01', '2024-12-31', '6F1B2C3D-0000-4000-8000-000000000001', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_ServiceRate_i18n] ([ID], [LangCode], [Title], [ServiceRateID], [IsDelete]) VALUES
    ('5E0B0000-0000-4000-8000-000000000022', N'vi', N'Giá ngày thường', '5E0B0000-0000-4000-8000-000000000021', 0)
INSERT INTO [dbo].[m_Profile] ([ID], [ProfileCode], [Name], [TaxNo], [Inactive], [IsDelete]) VALUES
    ('5E0B0000-0000-4000-8000-000000000031', N'RPT-B2B01', N'Công ty Lữ hành Báo Cáo', N'0312345678', 0, 0)
INSERT INTO [dbo].[Session] ([ID], [StartTime], [EndTime], [SiteCode], [CreatedBy]) VALUES
    ('5E0B0000-0000-4000-8000-000000000041', '2024-03-05 08:00', '2024-03-05 17:30', N'HCM01', N'admin'),
    ('5E0B0000-0000-4000-8000-000000000042', '2024-03-05 08:00', '2024-03-05 17:30', N'HN01', N'admin')
INSERT INTO [dbo].[Invoice] ([ID], [InvoiceCode], [InvoiceDate], [SessionID], [TotalMoney], [DiscountAmount], [PaidAmount], [SiteCode]) VALUES
    ('5E0B0000-0000-4000-8000-000000000051', N'RPT-INV01', '2024-03-05 10:15', '5E0B0000-0000-4000-8000-000000000041', 300000, 0, 300000, N'HCM01'),
    ('5E0B0000-0000-4000-8000-000000000052', N'RPT-INV02', '2024-03-05 16:40', '5E0B0000-0000-4000-8000-000000000041', 200000, 20000, 180000, N'HCM01'),
    ('5E0B0000-0000-4000-8000-000000000053', N'RPT-INV03', '2024-03-05 11:00', '5E0B0000-0000-4000-8000-000000000042', 700000, 0, 700000, N'HN01')
INSERT INTO [dbo].[Booking] ([ID], [BookingCode], [BookingStatus], [Channel], [CheckinDate], [SiteID], [ProfileID], [TotalAmount]) VALUES
    ('5E0B0000-0000-4000-8000-000000000061', N'RPT-BK01', N'CONFIRMED', N'B2B', '2024-03-05 14:00', '6F1B2C3D-0000-4000-8000-000000000001', '5E0B0000-0000-4000-8000-000000000031', 200000),
    ('5E0B0000-0000-4000-8000-000000000062', N'RPT-BK02', N'PAID', N'B2B', '2024-03-05 09:00', '6F1B2C3D-0000-4000-8000-000000000001', '5E0B0000-0000-4000-8000-000000000031', 150000),
    ('5E0B0000-0000-4000-8000-000000000063', N'RPT-BK03', N'PAID', N'B2B', '2024-03-06 09:00', '6F1B2C3D-0000-4000-8000-000000000001', '5E0B0000-0000-4000-8000-000000000031', 900000)
INSERT INTO [dbo].[BookingPayment] ([ID], [BookingID], [Amount]) VALUES
    ('5E0B0000-0000-4000-8000-000000000071', '5E0B0000-0000-4000-8000-000000000061', 50000),
    ('5E0B0000-0000-4000-8000-000000000072', '5E0B0000-0000-4000-8000-000000000062', 100000),
    ('5E0B0000-0000-4000-8000-000000000073', '5E0B0000-0000-4000-8000-000000000062', 50000)
INSERT INTO [dbo].[BookingDetail] ([ID], [BookingID], [InvoiceID], [ServiceID], [ServiceRateID], [SaleDate], [Quantity], [Price], [Amount], [Channel], [SiteCode], [CreatedBy]) VALUES
    ('5E0B0000-0000-4000-8000-000000000081', NULL, '5E0B0000-0000-4000-8000-000000000051', '5E0B0000-0000-4000-8000-000000000011', '5E0B0000-0000-4000-8000-000000000021', '2024-03-05 10:15', 2, 100000, 200000, N'POS', N'HCM01', N'admin'),
    ('5E0B0000-0000-4000-8000-000000000082', NULL, '5E0B0000-0000-4000-8000-000000000051', '5E0B0000-0000-4000-8000-000000000011', '5E0B0000-0000-4000-8000-000000000021', '2024-03-05 10:15', 1, 100000, 100000, N'POS', N'HCM01', N'admin'),
    ('5E0B0000-0000-4000-8000-000000000083', '5E0B0000-0000-4000-8000-000000000061', '5E0B0000-0000-4000-8000-000000000052', '5E0B0000-0000-4000-8000-000000000011', '5E0B0000-0000-4000-8000-000000000021', '2024-03-05 16:40', 2, 100000, 200000, N'B2B', N'HCM01', N'admin'),
    ('5E0B0000-0000-4000-8000-000000000084', NULL, NULL, '5E0B0000-0000-4000-8000-000000000011', '5E0B0000-0000-4000-8000-000000000021', '2024-03-06 09:00', 5, 100000, 500000, N'POS', N'HCM01', N'admin'),
    ('5E0B0000-0000-4000-8000-000000000085', NULL, '5E0B0000-0000-4000-8000-000000000053', '5E0B0000-0000-4000-8000-000000000011', '5E0B0000-0000-4000-8000-000000000021', '2024-03-05 11:00', 7, 100000, 700000, N'POS', N'HN01', N'admin')
GO
-- Seed rows: Sync: configure sync tables, push rows to the sites' servers in the background, watch the runs, mail the report
INSERT INTO [dbo].[m_SystemConfig] ([ID], [ConfigKey], [ConfigValue], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5C0E0000-0000-4000-8000-000000000001', N'EmailSync', N'true', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000002', N'EmailHost', N'127.0.0.1', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000003', N'EmailPort', N'1025', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000004', N'EmailSsl', N'false', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000005', N'EmailUser', N'sync', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000006', N'EmailPass', N'sync', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000007', N'EmailTo', N'admin@ezticket.local; it@ezticket.local', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000008', N'EmailFrom', N'sync@ezticket.local', 0, 0, N'admin', '2024-01-01'),
    ('5C0E0000-0000-4000-8000-000000000009', N'EmailSubject', N'Báo cáo đồng bộ dữ liệu', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_SyncByTable] ([ID], [Seq], [TableName], [TableFK], [TableSelect], [Description], [IsHaveSiteID], [GroupBy], [CreatedBy], [CreatedDate], [IsDelete]) VALUES
    ('5C0E0000-0000-4000-8000-000000000011', 1, N'm_Zone', NULL, N'SELECT ID, ZoneCode AS Name FROM m_Zone WHERE ISNULL(IsDelete, 0) = 0', N'Khu vực', 1, N'Danh mục', N'admin', '2024-01-01', 0)
INSERT INTO [dbo].[m_SyncByTableRef] ([ID], [SyncByTableID], [TableName], [JoinPart], [WherePart], [Seq], [CreatedBy], [CreatedDate], [IsDelete]) VALUES
    ('5C0E0000-0000-4000-8000-000000000012', '5C0E0000-0000-4000-8000-000000000011', N'm_Zone', N'', N'WHERE m_Zone.ID = @ID', 1, N'admin', '2024-01-01', 0),
    ('5C0E0000-0000-4000-8000-000000000013', '5C0E0000-0000-4000-8000-000000000011', N'm_Zone_i18n', N'INNER JOIN m_Zone ON m_Zone.ID = m_Zone_i18n.ZoneID', N'WHERE m_Zone.ID = @ID AND ISNULL(m_Zone_i18n.IsDelete, 0) = 0', 2, N'admin', '2024-01-01', 0)
INSERT INTO [dbo].[m_Zone] ([ID], [ZoneCode], [Inactive], [IsDelete], [SiteID], [CreatedBy], [CreatedDate]) VALUES
    ('5C0E0000-0000-4000-8000-000000000021', N'SYNC-Z01', 0, 0, '6F1B2C3D-0000-4000-8000-000000000001', N'admin', '2024-01-01')
INSERT INTO [dbo].[m_Zone_i18n] ([ID], [Title], [LangCode], [ZoneID], [IsDelete]) VALUES
    ('5C0E0000-0000-4000-8000-000000000022', N'Khu đồng bộ', N'vi', '5C0E0000-0000-4000-8000-000000000021', 0),
    ('5C0E0000-0000-4000-8000-000000000023', N'Sync zone', N'en', '5C0E0000-0000-4000-8000-000000000021', 0)
GO
-- Seed rows: e-mail templates, exchange rates, free-of-charge, payment gateways, profile payment methods, promotion links and vouchers
INSERT INTO [dbo].[m_Currency] ([ID], [CurrencyCode], [Inactive], [IsDelete]) VALUES
    ('5A1E5000-0000-4000-8000-000000000001', N'VND', 0, 0),
    ('5A1E5000-0000-4000-8000-000000000002', N'USD', 0, 0)
INSERT INTO [dbo].[m_Profile] ([ID], [ProfileCode], [Name], [IdentityCard], [Inactive], [IsDelete]) VALUES
    ('5A1E5000-0000-4000-8000-000000000011', N'PRF-DL01', N'Đại lý Sao Mai', N'079080000011', 0, 0),
    ('5A1E5000-0000-4000-8000-000000000012', N'PRF-DL02', N'Công ty Du lịch Biển Xanh', N'079080000012', 0, 0)
INSERT INTO [dbo].[m_ProfileLevel] ([ID], [Name], [Inactive], [IsDelete]) VALUES
    ('5A1E5000-0000-4000-8000-000000000021', N'Hạng Vàng', 0, 0),
    ('5A1E5000-0000-4000-8000-000000000022', N'Hạng Bạc', 0, 0)
INSERT INTO [dbo].[m_Promotion] ([ID], [Inactive], [IsDelete]) VALUES
    ('5A1E5000-0000-4000-8000-000000000031', 0, 0),
    ('5A1E5000-0000-4000-8000-000000000032', 0, 0)
INSERT INTO [dbo].[m_Promotion_i18n] ([ID], [PromotionID], [LangCode], [Title]) VALUES
    ('5A1E5000-0000-4000-8000-000000000033', '5A1E5000-0000-4000-8000-000000000031', N'vi', N'Giảm giá mùa hè'),
    ('5A1E5000-0000-4000-8000-000000000034', '5A1E5000-0000-4000-8000-000000000031', N'en', N'Summer sale'),
    ('5A1E5000-0000-4000-8000-000000000035', '5A1E5000-0000-4000-8000-000000000032', N'vi', N'Ưu đãi cuối tuần'),
    ('5A1E5000-0000-4000-8000-000000000036', '5A1E5000-0000-4000-8000-000000000032', N'en', N'Weekend offer')
GO
-- Seed rows: Sites and site settings: m_SiteController (all five parts) and m_SiteSettingController work end to end
INSERT INTO [dbo].[m_City] ([ID], [Code], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5E7E0000-0000-4000-8000-000000000001', N'SS-HN', 0, 0, N'admin', '2024-01-01'),
    ('5E7E0000-0000-4000-8000-000000000002', N'SS-DN', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_City_i18n] ([ID], [CityID], [LangCode], [Name], [IsDelete]) VALUES
    ('5E7E0000-0000-4000-8000-000000000011', '5E7E0000-0000-4000-8000-000000000001', N'vi', N'Hà Nội', 0),
    ('5E7E0000-0000-4000-8000-000000000012', '5E7E0000-0000-4000-8000-000000000001', N'en', N'Hanoi', 0),
    ('5E7E0000-0000-4000-8000-000000000013', '5E7E0000-0000-4000-8000-000000000002', N'vi', N'Đà Nẵng', 0),
    ('5E7E0000-0000-4000-8000-000000000014', '5E7E0000-0000-4000-8000-000000000002', N'en', N'Da Nang', 0)
INSERT INTO [dbo].[m_District] ([ID], [Code], [CityID], [Inactive], [IsDelete]) VALUES
    ('5E7E0000-0000-4000-8000-000000000021', N'SS-HK', '5E7E0000-0000-4000-8000-000000000001', 0, 0),
    ('5E7E0000-0000-4000-8000-000000000022', N'SS-BD', '5E7E0000-0000-4000-8000-000000000001', 0, 0),
    ('5E7E0000-0000-4000-8000-000000000023', N'SS-HC', '5E7E0000-0000-4000-8000-000000000002', 0, 0)
INSERT INTO [dbo].[m_District_i18n] ([ID], [DistrictID], [LangCode], [Name]) VALUES
    ('5E7E0000-0000-4000-8000-000000000031', '5E7E0000-0000-4000-8000-000000000021', N'vi', N'Quận Hoàn Kiếm'),
    ('5E7E0000-0000-4000-8000-000000000032', '5E7E0000-0000-4000-8000-000000000021', N'en', N'Hoan Kiem District'),
    ('5E7E0000-0000-4000-8000-000000000033', '5E7E0000-0000-4000-8000-000000000022', N'vi', N'Quận Ba Đình'),
    ('5E7E0000-0000-4000-8000-000000000034', '5E7E0000-0000-4000-8000-000000000022', N'en', N'Ba Dinh District'),
    ('5E7E0000-0000-4000-8000-000000000035', '5E7E0000-0000-4000-8000-000000000023', N'vi', N'Quận Hải Châu'),
    ('5E7E0000-0000-4000-8000-000000000036', '5E7E0000-0000-4000-8000-000000000023', N'en', N'Hai Chau District')
INSERT INTO [dbo].[m_Ward] ([ID], [Code], [DistrictID], [Inactive], [IsDelete]) VALUES
    ('5E7E0000-0000-4000-8000-000000000041', N'SS-HB', '5E7E0000-0000-4000-8000-000000000021', 0, 0),
    ('5E7E0000-0000-4000-8000-000000000042', N'SS-HT', '5E7E0000-0000-4000-8000-000000000021', 0, 0),
    ('5E7E0000-0000-4000-8000-000000000043', N'SS-KM', '5E7E0000-0000-4000-8000-000000000022', 0, 0),
    ('5E7E0000-0000-4000-8000-000000000044', N'SS-TT', '5E7E0000-0000-4000-8000-000000000023', 0, 0)
INSERT INTO [dbo].[m_Ward_i18n] ([ID], [WardID], [LangCode], [Name]) VALUES
    ('5E7E0000-0000-4000-8000-000000000051', '5E7E0000-0000-4000-8000-000000000041', N'vi', N'Phường Hàng Bạc'),
    ('5E7E0000-0000-4000-8000-000000000052', '5E7E0000-0000-4000-8000-000000000041', N'en', N'Hang Bac Ward'),
    ('5E7E0000-0000-4000-8000-000000000053', '5E7E0000-0000-4000-8000-000000000042', N'vi', N'Phường Hàng Trống'),
    ('5E7E0000-0000-4000-8000-000000000054', '5E7E0000-0000-4000-8000-000000000042', N'en', N'Hang Trong Ward'),
    ('5E7E0000-0000-4000-8000-000000000055', '5E7E0000-0000-4000-8000-000000000043', N'vi', N'Phường Kim Mã'),
    ('5E7E0000-0000-4000-8000-000000000056', '5E7E0000-0000-4000-8000-000000000043', N'en', N'Kim Ma Ward'),
    ('5E7E0000-0000-4000-8000-000000000057', '5E7E0000-0000-4000-8000-000000000044', N'vi', N'Phường Thạch Thang'),
    ('5E7E0000-0000-4000-8000-000000000058', '5E7E0000-0000-4000-8000-000000000044', N'en', N'Thach Thang Ward')
INSERT INTO [dbo].[m_Currency] ([ID], [CurrencyCode], [Inactive], [IsDelete]) VALUES
    ('5E7E0000-0000-4000-8000-000000000061', N'JPY', 0, 0)
UPDATE [dbo].[m_Site] SET [CityID] = '5E7E0000-0000-4000-8000-000000000001', [DistrictID] = '5E7E0000-0000-4000-8000-000000000021', [WardID] = '5E7E0000-0000-4000-8000-000000000041'
    WHERE [ID] = '6F1B2C3D-0000-4000-8000-000000000002'
GO
-- Seed rows: services, rates, daily rates, allocations and generated charges
INSERT INTO [dbo].[m_ServiceGroup] ([ID], [GroupCode], [Type], [Sequence], [SiteID], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5E8C0000-0000-4000-8000-000000000001', N'SV-DT', N'REVENUES', 1, '6F1B2C3D-0000-4000-8000-000000000001', 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000002', N'SV-TT', N'PAYMENT', 2, '6F1B2C3D-0000-4000-8000-000000000001', 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000003', N'SV-DT', N'REVENUES', 1, '6F1B2C3D-0000-4000-8000-000000000002', 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000004', N'SV-TT', N'PAYMENT', 2, '6F1B2C3D-0000-4000-8000-000000000002', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_ServiceGroup_i18n] ([ID], [Title], [LangCode], [ServiceGroupID], [IsDelete]) VALUES
    ('5E8C0000-0000-4000-8000-000000000011', N'Doanh thu', N'vi', '5E8C0000-0000-4000-8000-000000000001', 0),
    ('5E8C0000-0000-4000-8000-000000000012', N'Revenues', N'en', '5E8C0000-0000-4000-8000-000000000001', 0),
    ('5E8C0000-0000-4000-8000-000000000013', N'Thanh toán', N'vi', '5E8C0000-0000-4000-8000-000000000002', 0),
    ('5E8C0000-0000-4000-8000-000000000014', N'Payment', N'en', '5E8C0000-0000-4000-8000-000000000002', 0),
    ('5E8C0000-0000-4000-8000-000000000015', N'Doanh thu', N'vi', '5E8C0000-0000-4000-8000-000000000003', 0),
    ('5E8C0000-0000-4000-8000-000000000016', N'Revenues', N'en', '5E8C0000-0000-4000-8000-000000000003', 0),
    ('5E8C0000-0000-4000-8000-000000000017', N'Thanh toán', N'vi', '5E8C0000-0000-4000-8000-000000000004', 0),
    ('5E8C0000-0000-4000-8000-000000000018', N'Payment', N'en', '5E8C0000-0000-4000-8000-000000000004', 0)
INSERT INTO [dbo].[m_ServiceSubGroup] ([ID], [ServiceGroupID], [SubGroupCode], [Sequence], [SiteID], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5E8C0000-0000-4000-8000-000000000021', '5E8C0000-0000-4000-8000-000000000001', N'SV-VE', 1, '6F1B2C3D-0000-4000-8000-000000000001', 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000022', '5E8C0000-0000-4000-8000-000000000002', N'SV-TIEN', 1, '6F1B2C3D-0000-4000-8000-000000000001', 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000023', '5E8C0000-0000-4000-8000-000000000003', N'SV-VE', 1, '6F1B2C3D-0000-4000-8000-000000000002', 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000024', '5E8C0000-0000-4000-8000-000000000004', N'SV-TIEN', 1, '6F1B2C3D-0000-4000-8000-000000000002', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_ServiceSubGroup_i18n] ([ID], [Title], [LangCode], [ServiceSubGroupID], [IsDelete]) VALUES
    ('5E8C0000-0000-4000-8000-000000000031', N'Vé', N'vi', '5E8C0000-0000-4000-8000-000000000021', 0),
    ('5E8C0000-0000-4000-8000-000000000032', N'Tickets', N'en', '5E8C0000-0000-4000-8000-000000000021', 0),
    ('5E8C0000-0000-4000-8000-000000000033', N'Tiền', N'vi', '5E8C0000-0000-4000-8000-000000000022', 0),
    ('5E8C0000-0000-4000-8000-000000000034', N'Money', N'en', '5E8C0000-0000-4000-8000-000000000022', 0),
    ('5E8C0000-0000-4000-8000-000000000035', N'Vé', N'vi', '5E8C0000-0000-4000-8000-000000000023', 0),
    ('5E8C0000-0000-4000-8000-000000000036', N'Tickets', N'en', '5E8C0000-0000-4000-8000-000000000023', 0),
    ('5E8C0000-0000-4000-8000-000000000037', N'Tiền', N'vi', '5E8C0000-0000-4000-8000-000000000024', 0),
    ('5E8C0000-0000-4000-8000-000000000038', N'Money', N'en', '5E8C0000-0000-4000-8000-000000000024', 0)
INSERT INTO [dbo].[m_Service] ([ID], [ServiceCode], [AdjustServiceCode], [SiteID], [ServiceGroupID], [ServiceSubGroupID], [DailyQuantity], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5E8C0000-0000-4000-8000-000000000041', N'VE-CONG', NULL, '6F1B2C3D-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000021', 500, 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000042', N'TRO-CHOI', NULL, '6F1B2C3D-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000021', 300, 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000043', N'PHI-DV', N'PHI-DV', '6F1B2C3D-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000021', NULL, 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000044', N'THU-XOA', NULL, '6F1B2C3D-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000021', NULL, 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000045', N'TIEN-MAT', NULL, '6F1B2C3D-0000-4000-8000-000000000001', '5E8C0000-0000-4000-8000-000000000002', '5E8C0000-0000-4000-8000-000000000022', NULL, 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000046', N'VE-CONG-HN', NULL, '6F1B2C3D-0000-4000-8000-000000000002', '5E8C0000-0000-4000-8000-000000000003', '5E8C0000-0000-4000-8000-000000000023', 400, 0, 0, N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000047', N'TIEN-MAT-HN', NULL, '6F1B2C3D-0000-4000-8000-000000000002', '5E8C0000-0000-4000-8000-000000000004', '5E8C0000-0000-4000-8000-000000000024', NULL, 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_Service_i18n] ([ID], [Title], [Description], [LangCode], [ServiceID], [IsDelete]) VALUES
    ('5E8C0000-0000-4000-8000-000000000051', N'Vé cổng', N'Vé vào cổng', N'vi', '5E8C0000-0000-4000-8000-000000000041', 0),
    ('5E8C0000-0000-4000-8000-000000000052', N'Gate ticket', N'Entrance ticket', N'en', '5E8C0000-0000-4000-8000-000000000041', 0),
    ('5E8C0000-0000-4000-8000-000000000053', N'Vé trò chơi', N'Vé chơi một trò', N'vi', '5E8C0000-0000-4000-8000-000000000042', 0),
    ('5E8C0000-0000-4000-8000-000000000054', N'Ride ticket', N'One ride', N'en', '5E8C0000-0000-4000-8000-000000000042', 0),
    ('5E8C0000-0000-4000-8000-000000000055', N'Phí dịch vụ', N'Phí cộng thêm', N'vi', '5E8C0000-0000-4000-8000-000000000043', 0),
    ('5E8C0000-0000-4000-8000-000000000056', N'Service charge', N'Added charge', N'en', '5E8C0000-0000-4000-8000-000000000043', 0),
    ('5E8C0000-0000-4000-8000-000000000057', N'Dịch vụ thử xóa', NULL, N'vi', '5E8C0000-0000-4000-8000-000000000044', 0),
    ('5E8C0000-0000-4000-8000-000000000058', N'Service to delete', NULL, N'en', '5E8C0000-0000-4000-8000-000000000044', 0),
    ('5E8C0000-0000-4000-8000-000000000059', N'Tiền mặt', NULL, N'vi', '5E8C0000-0000-4000-8000-000000000045', 0),
    ('5E8C0000-0000-4000-8000-00000000005A', N'Cash', NULL, N'en', '5E8C0000-0000-4000-8000-000000000045', 0),
    ('5E8C0000-0000-4000-8000-00000000005B', N'Vé cổng Hà Nội', NULL, N'vi', '5E8C0000-0000-4000-8000-000000000046', 0),
    ('5E8C0000-0000-4000-8000-00000000005C', N'Hanoi gate ticket', NULL, N'en', '5E8C0000-0000-4000-8000-000000000046', 0),
    ('5E8C0000-0000-4000-8000-00000000005D', N'Tiền mặt', NULL, N'vi', '5E8C0000-0000-4000-8000-000000000047', 0),
    ('5E8C0000-0000-4000-8000-00000000005E', N'Cash', NULL, N'en', '5E8C0000-0000-4000-8000-000000000047', 0)
INSERT INTO [dbo].[m_ServiceQuantityDaily] ([ID], [ServiceID], [ApplyDate], [SaleQuantityPOS], [SaleQuantityB2C], [SaleQuantityB2B], [DailyQuantity], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('5E8C0000-0000-4000-8000-000000000061', '5E8C0000-0000-4000-8000-000000000041', '2024-06-01', 200, 150, 120, 470, 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_Zone] ([ID], [ZoneCode], [Inactive], [IsDelete], [SiteID], [CreatedBy], [CreatedDate]) VALUES
    ('5E8C0000-0000-4000-8000-000000000071', N'KHU-A', 0, 0, '6F1B2C3D-0000-4000-8000-000000000001', N'admin', '2024-01-01'),
    ('5E8C0000-0000-4000-8000-000000000072', N'KHU-B', 0, 0, '6F1B2C3D-0000-4000-8000-000000000001', N'admin', '2024-01-01')
INSERT INTO [dbo].[m_Zone_i18n] ([ID], [Title], [LangCode], [ZoneID], [IsDelete]) VALUES
    ('5E8C0000-0000-4000-8000-000000000073', N'Khu A', N'vi', '5E8C0000-0000-4000-8000-000000000071', 0),
    ('5E8C0000-0000-4000-8000-000000000074', N'Zone A', N'en', '5E8C0000-0000-4000-8000-000000000071', 0),
    ('5E8C0000-0000-4000-8000-000000000075', N'Khu B', N'vi', '5E8C0000-0000-4000-8000-000000000072', 0),
    ('5E8C0000-0000-4000-8000-000000000076', N'Zone B', N'en', '5E8C0000-0000-4000-8000-000000000072', 0)
INSERT INTO [dbo].[m_ConfigServiceZone] ([ID], [ServiceID], [ZoneID], [Inactive], [IsDelete]) VALUES
    ('5E8C0000-0000-4000-8000-000000000081', '5E8C0000-0000-4000-8000-000000000041', '5E8C0000-0000-4000-8000-000000000071', 0, 0),
    ('5E8C0000-0000-4000-8000-000000000082', '5E8C0000-0000-4000-8000-000000000041', '5E8C0000-0000-4000-8000-000000000072', 0, 0)
GO
-- Seed rows: Cities, zones, zone types, seats and devices
INSERT INTO [dbo].[m_Region] ([ID], [Code], [Inactive], [IsDelete]) VALUES
    ('C12E0000-0000-4000-8000-000000000001', N'CZ-MB', 0, 0),
    ('C12E0000-0000-4000-8000-000000000002', N'CZ-MN', 0, 0)
INSERT INTO [dbo].[m_Region_i18n] ([ID], [RegionID], [LangCode], [Name]) VALUES
    ('C12E0000-0000-4000-8000-000000000003', 'C12E0000-0000-4000-8000-000000000001', N'vi', N'Miền Bắc'),
    ('C12E0000-0000-4000-8000-000000000004', 'C12E0000-0000-4000-8000-000000000001', N'en', N'North'),
    ('C12E0000-0000-4000-8000-000000000005', 'C12E0000-0000-4000-8000-000000000002', N'vi', N'Miền Nam'),
    ('C12E0000-0000-4000-8000-000000000006', 'C12E0000-0000-4000-8000-000000000002', N'en', N'South')
INSERT INTO [dbo].[m_City] ([ID], [Code], [RegionID], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('C12E0000-0000-4000-8000-000000000011', N'CZ-HP', 'C12E0000-0000-4000-8000-000000000001', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_City_i18n] ([ID], [CityID], [LangCode], [Name], [IsDelete]) VALUES
    ('C12E0000-0000-4000-8000-000000000012', 'C12E0000-0000-4000-8000-000000000011', N'vi', N'Hải Phòng', 0)
INSERT INTO [dbo].[m_District] ([ID], [Code], [CityID], [Inactive], [IsDelete]) VALUES
    ('C12E0000-0000-4000-8000-000000000021', N'CZ-HP-NQ', 'C12E0000-0000-4000-8000-000000000011', 0, 0)
INSERT INTO [dbo].[m_ComputerType] ([ID], [Name], [Description], [Inactive], [IsDelete], [CreatedBy], [CreatedDate]) VALUES
    ('C12E0000-0000-4000-8000-000000000031', N'CZ-Máy bán vé', N'Máy bán vé tại quầy', 0, 0, N'admin', '2024-01-01')
INSERT INTO [dbo].[m_Computer] ([ID], [Name], [ComputerTypeID], [IsACM], [Inactive], [IsDelete]) VALUES
    ('C12E0000-0000-4000-8000-000000000041', N'CZ-ACM-01', 'C12E0000-0000-4000-8000-000000000031', 1, 0, 0),
    ('C12E0000-0000-4000-8000-000000000042', N'CZ-POS-01', 'C12E0000-0000-4000-8000-000000000031', 0, 0, 0)
INSERT INTO [dbo].[m_Camera] ([ID], [URL], [Inactive], [IsDelete]) VALUES
    ('C12E0000-0000-4000-8000-000000000051', N'rtsp://127.0.0.1/cz-cam-01', 0, 0),
    ('C12E0000-0000-4000-8000-000000000052', N'rtsp://127.0.0.1/cz-cam-02', 0, 0)
GO
